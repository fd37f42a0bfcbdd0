/*
 * Names the two modes a native dialog can be opened in.
 */
namespace NativeDialogModes {

  public enum eModes {
    WEBVIEW_DIALOG_MODE,
    FAST_APP_SWITCH_SHARE_DIALOG
  }
}
