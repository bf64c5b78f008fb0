using System;

/// <summary>
/// Names a term of the localisation data.
/// </summary>
[Serializable]
public class LocalisationIdReference
{
	public string LocalisationId = string.Empty;
}
