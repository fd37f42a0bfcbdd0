/*
 * Checks whether an exception, or any exception in its InnerException chain, is an IOException,
 * and if so shows a fatal popup: an out-of-space message when the outer message contains the
 * disk-full text, otherwise a generic download error. Callers get true only when a popup was
 * shown.
 */
using System;

public static class IOErrorUtility
{
    public enum ErrorCode
    {
        Error = 0,
        OutOfSpace = 1,
    }
    
    private static bool IsIOError(Exception e)
    {
        for (Exception t = e; t != null; t = t.InnerException)
        {
            System.IO.IOException ex = t as System.IO.IOException;
            if (ex != null)
            {
                return true;
            }
        }
        return false;
    }
    
    public static bool ShowPopupIfIOError(Exception e)
    {
        if (IsIOError(e))
        {
            //ストレージ容量不足
            if (e.Message.Contains("Disk full."))
            {
                // Only the outermost exception's Message is searched, even when the IOException
                // was found deeper in the chain.
                BridaFen.SceneTransitionManager.MajorErrorManager.Show(BridaFen.SceneTransitionManager.MajorErrorManager.Situation.Fatal, ErrorCode.OutOfSpace.ToString(), "Please delete something to free some space and restart {0}.", AppConfig.gameName);
            }
            else
            {
                BridaFen.SceneTransitionManager.MajorErrorManager.Show(BridaFen.SceneTransitionManager.MajorErrorManager.Situation.Fatal, ErrorCode.Error.ToString(), "There was an error downloading files. Please restart and try again.");
            }
            
            return true;
        }

        return false;
    }
}
