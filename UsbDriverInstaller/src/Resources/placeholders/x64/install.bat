placeholder for install.bat (x64)
