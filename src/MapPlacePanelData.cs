/*
 * Side panel data: an image and a base key. The title, subtitle and description keys are that base
 * plus "_TITLE", "_SUBTITLE" or "_DESCRIPTION", so base "X" gives "X_TITLE".
 */
using System;
using UnityEngine;

[Serializable]
public class MapPlacePanelData
{
	[SerializeField]
	private Texture2D m_image;

	[SerializeField]
	private string m_baseLocId = string.Empty;

	public string BaseLocId
	{
		get { return m_baseLocId;}
		set { m_baseLocId = value;}
	}

	public Texture2D Image
	{
		get { return m_image;}
		set { m_image = value;}
	}

	public string GetTitle
	{
		get { return m_baseLocId + "_TITLE"; }
	}

	public string GetSubTitle
	{
		get { return m_baseLocId + "_SUBTITLE"; }
	}

	public string GetDescription
	{
		get { return m_baseLocId + "_DESCRIPTION"; }
	}
}
