using System;

/// <summary>
/// What a configurable popup shows: a title, a text and one button per caption, each with its action.
/// </summary>
public class PopupData
{
    public string Title { get; private set; }
    public string Description { get; private set; }
    public string[] Captions { get; private set; }
    public Action[] Actions { get; private set; }

    public PopupData( string title, string description, string[] captions, Action[] actions )
    {
        Title = title;
        Description = description;
        Captions = captions;
        Actions = actions;
    }

    public PopupData( string title, string description, string caption, Action action )
        : this( title, description, new string[] { caption }, new Action[] { action } )
    {
    }

    public PopupData( string title, string description, string caption1, string caption2, Action action1, Action action2 )
        : this( title, description, new string[] { caption1, caption2 }, new Action[] { action1, action2 } )
    {
    }
}
