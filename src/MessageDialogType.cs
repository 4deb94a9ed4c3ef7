/// <summary>
/// Message shows OK alone; Confirm shows OK and Cancel.
/// </summary>
public enum MessageDialogType {
    Message,
    Confirm,
}
