using System;
using com.ootii.Messages;

/// <summary>
/// One achievement of the game service: its progress comes from its check and is handed to the
/// service on Submit, and whenever its check message arrives.
/// </summary>
public class Achievement
{
    private string m_id;
    private long m_target;
    private Func<long> m_check;
    private Action<string, long, long> m_submit;

    public Achievement( string id, long target, Func<long> check, Action<string, long, long> submit, string checkMessage )
    {
        m_id = id;
        m_target = target;
        m_check = check;
        m_submit = submit;

        MessageDispatcher.AddListener( checkMessage, OnCheck );
    }

    public void Submit()
    {
        m_submit( m_id, m_check(), m_target );
    }

    private void OnCheck( IMessage message )
    {
        Submit();
    }
}
