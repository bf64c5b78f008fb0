using System;

/// <summary>
/// What the text input popup shows: a popup with a text field holding DefaultText at first, whose
/// buttons each pass the entered text to their callback.
/// </summary>
public class PopupInputData : PopupData
{
    public string DefaultText { get; private set; }
    public Action<string>[] Callbacks { get; private set; }

    public PopupInputData( string title, string description, string defaultText, string[] captions, Action<string>[] callbacks )
        : base( title, description, captions, new Action[callbacks.Length] )
    {
        DefaultText = defaultText;
        Callbacks = callbacks;
    }
}
