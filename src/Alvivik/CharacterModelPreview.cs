using UnityEngine;

namespace Alvivik
{
	/// <summary>
	/// Shows one warrior's model under this object. The model is the prefab named after the warrior's
	/// class in the Resources "Models" folder; the listeners a preview creates when it wakes are removed
	/// when it is destroyed.
	/// </summary>
	public abstract class CharacterModelPreview : MonoBehaviour
	{
		private const string MODELS_PATH = "Models/";

		protected MessageDispatcherUtility.Listener[] m_listeners;

		protected WarriorModelInstance m_warriorInstance;

		protected abstract void CreateListeners();

		private void Awake()
		{
			CreateListeners();
		}

		private void OnDestroy()
		{
			MessageDispatcherUtility.RemoveListeners(m_listeners, true);
		}

		/// <summary>
		/// Replaces the shown model with the warrior's; returns false, showing nothing, when there is no
		/// warrior or its class has no model.
		/// </summary>
		protected bool LoadModelWithData(WQWarriorData data)
		{
			DestroyCharacterPreview();

			GameObject model = (data != null) ? Resources.Load<GameObject>(MODELS_PATH + data.Class.name) : null;

			if(model == null)
			{
				return false;
			}

			m_warriorInstance = Instantiate(model, transform).GetComponent<WarriorModelInstance>();
			return true;
		}

		protected void DestroyCharacterPreview()
		{
			if(m_warriorInstance != null)
			{
				Destroy(m_warriorInstance.gameObject);
				m_warriorInstance = null;
			}
		}
	}
}
