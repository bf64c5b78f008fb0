using System;
using UnityEngine;

/// <summary>
/// A quest a dungeon runs, with the texts and pictures its screens show.
/// </summary>
[Serializable]
public class QuestData
{
    [SerializeField]
    private QuestDataUI m_dataUI = new QuestDataUI();

    public QuestDataUI DataUI
    {
        get
        {
            return m_dataUI;
        }
    }
}
