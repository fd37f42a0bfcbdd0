/*
 * Carries the character id, title and optional callback that ShowStageEventCutin passes to stage
 * event cutins.
 */
using System;

public class StageEventParam
{
    public int charId;
    public string title;
    public Action callback;

    public StageEventParam(int charId, string title, Action cb)
    {
        this.charId   = charId;
        this.title    = title;
        this.callback = cb;
    }
}
