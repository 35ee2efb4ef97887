namespace CCLibrary
{
    /// <summary>
    /// Kind of message shown by MessageBoxWnd; it picks the heading. DIRECTORY_ERROR has no heading.
    /// </summary>
    public enum MESSAGEBOX_TYPE_E
    {
        DRIVER_ERROR,
        SOFTWARE_ERROR,
        SOFTWARE_UPDATE,
        FILE_OVERWRITE,
        ABOUT,
        INFO,
        DIRECTORY_ERROR
    }

    /// <summary>
    /// Caption of a MessageBoxWnd button. EMPTY as second button leaves one button; as first
    /// button, none.
    /// </summary>
    public enum MESSAGEBOX_BUTTON_TYPE_E
    {
        EMPTY,
        OK,
        CANCEL,
        APPLY,
        CLOSE
    }
}
