/// <summary>
/// Payload of the "GAMEPLAY__ATTRIBUTE_MODIFIER_APPLIED" message: which actor applied which modifier.
/// </summary>
public class WQGameplayAttributeModifierApplyData
{
	public WQGameplayAttributeModifierApplyData(WQActor applyingActor, WQGameplayAttributeModifier modifierData)
	{
		m_applyingActor = applyingActor;
		m_modifierData = modifierData;
	}

	public WQActor ApplyingActor
	{
		get
		{
			return m_applyingActor;
		}
	}

	public WQGameplayAttributeModifier ModifierData
	{
		get
		{
			return m_modifierData;
		}
	}

	WQActor m_applyingActor;
	WQGameplayAttributeModifier m_modifierData;
}
