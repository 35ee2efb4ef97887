placeholder for install.bat (x86)
