/*
 * Fades a camera's vignette and depth of field in and out with DOTween, working on a copy of the
 * camera's post-processing profile. The constructor keeps the profile's vignette intensity and
 * focal length as fade targets, plus a separate set of live values. The tween setters write those
 * live values into whichever profile the camera is using. Debug messages switch edit mode, which
 * swaps the camera onto the source profile. Destroy removes the listeners, stops the tweens and
 * restores the camera.
 */
using System;
using UnityEngine;
using com.ootii.Messages;
using DG.Tweening;
using UnityEngine.PostProcessing;
using VignetteModel = UnityEngine.PostProcessing.VignetteModel;
using DepthOfFieldModel = UnityEngine.PostProcessing.DepthOfFieldModel;

public class InterestPointPostProcessHandler
{
    private PostProcessingBehaviour m_behaviour;

    private PostProcessingProfile m_profileInstance;
    private PostProcessingProfile m_srcProfile;

    /// <summary>
    /// m_vignetterSettings keeps the profile's original values as fade targets, and
    /// m_currentVignetteSettings holds the values last written to the camera. The depth-of-field
    /// pair below is split the same way.
    /// </summary>
    private VignetteModel.Settings m_vignetterSettings;
    private VignetteModel.Settings m_currentVignetteSettings;

    private DepthOfFieldModel.Settings m_DOFSettings;
    private DepthOfFieldModel.Settings m_currentDOFSettings;
    
    private DG.Tweening.Core.DOSetter<float> m_setAlpha;
    private DG.Tweening.Core.DOGetter<float> m_getAlpha;

    private DG.Tweening.Core.DOSetter<float> m_setFocalLenght;
    private DG.Tweening.Core.DOGetter<float> m_getFocalLenght;


    private Action m_onComplete;

    private bool m_editMode = false;

    private MessageDispatcherUtility.Listener[] m_listeners;

    public InterestPointPostProcessHandler()
    {
        m_behaviour = Camera.main.gameObject.GetComponent<PostProcessingBehaviour>();
        m_srcProfile = m_behaviour.profile;
        // Works on a copy of the camera profile so tweening never writes into the shared asset;
        // Destroy gives the camera its profile back and frees the copy.
        m_profileInstance = UnityEngine.Object.Instantiate(m_srcProfile);
        m_behaviour.profile = m_profileInstance;
        m_vignetterSettings = m_profileInstance.vignette.settings;
        m_currentVignetteSettings = m_vignetterSettings;
        // A disabled effect starts from its off value: vignette intensity 0 and focal length 1.
        // These are the same values the disable fade ends at.
        m_currentVignetteSettings.intensity = m_profileInstance.vignette.enabled == false ? 0f : m_vignetterSettings.intensity;
        m_DOFSettings = m_profileInstance.depthOfField.settings;
        m_currentDOFSettings = m_DOFSettings;
        m_currentDOFSettings.focalLength = m_profileInstance.depthOfField.enabled == false ? 1f : m_DOFSettings.focalLength;

        m_setAlpha = (_value) => SetIntensity(_value);
        // The getters read the camera's active profile, so a tween starts from what is shown now.
        // The setters go through SetIntensity and SetFocalLength so the live copy stays in step.
        m_getAlpha = () => m_behaviour.profile.vignette.settings.intensity;

        m_setFocalLenght = (_value) => SetFocalLength(_value);
        m_getFocalLenght = () => m_behaviour.profile.depthOfField.settings.focalLength;

        m_listeners = MessageDispatcherUtility.CreateAndAddListeners(new MessageDispatcherUtility.Listener[]{
            new MessageDispatcherUtility.Listener("MAP__DEBUG_ENABLE_PP_EDIT", OnEnableEdit),
            new MessageDispatcherUtility.Listener("MAP__DEBUG_DISABLE_PP_EDIT", OnDisableEdit),
        });
    }

    public bool EditMode
    {
        get { return m_editMode; }
        set
        {
            if (value)
            {
                // Edit mode puts the source profile on the camera. In either mode, the live values
                // are then written into the profile that became active.
                m_behaviour.profile = m_srcProfile;
            }
            else
            {
                m_behaviour.profile = m_profileInstance;
            }

            m_behaviour.profile.vignette.settings = m_currentVignetteSettings;
            m_behaviour.profile.depthOfField.settings = m_currentDOFSettings;

            m_editMode = value;
        }
    }
    
    public void Destroy()
    {
        MessageDispatcherUtility.RemoveListeners(m_listeners, true);

        m_onComplete = null;
        // Tweens are killed before m_behaviour is cleared, because a running tween's setter writes
        // through it.
        DOTween.Kill(this);

        m_behaviour.profile = m_srcProfile;
        m_behaviour = null;
        m_srcProfile = null;
        UnityEngine.Object.Destroy(m_profileInstance);
    }

    private void OnEnableEdit(IMessage rmessage)
    {
        EditMode = true;
    }

    private void OnDisableEdit(IMessage rmessage)
    {
        EditMode = false;
    }

    public void EnableIPPostProcess(bool enable, float time, Action onComplete = null)
    {
        // A fade still running is dropped, so its completion cannot switch the new state off.
        DOTween.Kill(this);
        if (enable)
        {
            // Enabling always restarts from intensity 0 and focal length 1 and then fades to the
            // stored targets. The quality settings decide whether each effect is switched on.
            SetIntensity(0);
            SetFocalLength(1f);
            m_behaviour.profile.vignette.enabled = WQVisualQuality.Instance.VignetteEnabled;
            m_behaviour.profile.depthOfField.enabled = WQVisualQuality.Instance.DepthOfFieldEnabled;
            m_onComplete = onComplete;
            // Both tweens are tagged with this handler, so DOTween.Kill(this) stops both. Only the
            // vignette tween reports completion; both run for the same time.
            DOTween.To(m_getAlpha, m_setAlpha, m_vignetterSettings.intensity, time).SetTarget(this).OnComplete(OnTweenComplete);
            DOTween.To(m_getFocalLenght, m_setFocalLenght, m_DOFSettings.focalLength, time).SetTarget(this);
        }
        else
        {
            m_onComplete = onComplete;
            // The effects are switched off only after the fade out completes, in
            // OnDisableComplete.
            DOTween.To(m_getAlpha, m_setAlpha, 0f, time).SetTarget(this).OnComplete(OnDisableComplete);
            DOTween.To(m_getFocalLenght, m_setFocalLenght, 1f, time).SetTarget(this);
        }
    }

    private void SetIntensity(float value)
    {
        m_currentVignetteSettings.intensity = value;
        // The settings are copied out, changed, and assigned back whole to the profile's model.
        m_behaviour.profile.vignette.settings = m_currentVignetteSettings;
    }

    private void SetFocalLength(float value)
    {
        m_currentDOFSettings.focalLength = value;
        m_behaviour.profile.depthOfField.settings = m_currentDOFSettings;
    }

    private void OnDisableComplete()
    {
        m_behaviour.profile.vignette.enabled = false;
        m_behaviour.profile.depthOfField.enabled = false;
        OnTweenComplete();
    }

    private void OnTweenComplete()
    {
        // The callback runs at most once. It is cleared so that a later tween cannot call it
        // again.
        if (m_onComplete != null)
        {
            m_onComplete();
            m_onComplete = null;
        }
    }
}
