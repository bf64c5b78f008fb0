/*
 * Plays a two-clip open and close animation on a mesh and fades a set of lights along with it.
 * Awake uses the first two animation states on the mesh's Animation component as the in and out
 * clips, and records each light's starting intensity as its full value. PlayAnimation alternates
 * between the clips, flips the open flag and restarts the fade. Update advances the fade each
 * frame and fires a one-shot callback once playback stops.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class InterestPointAnimationHandler : MonoBehaviour
{
    public Light[] m_lights;
    public GameObject m_mesh;
    public GameObject m_cameraCenter;

    private Animation m_animationComponent;
    private AnimationState m_currentAnimation;
    private AnimationState m_inAnimation;
    private AnimationState m_outAnimation;

    //Helpers
    private bool m_isOpen = false;
    private bool m_isInitialized = false;
    /// <summary>
    /// Each light's full intensity, in the same order as m_lights; fades lerp between 0 and these
    /// values.
    /// </summary>
    private List<float> m_lightsIntensityValues;
    private bool m_isFading = false;
    private float m_fadeTime = 0f;
    private Action m_onAnimationFinished;
    private bool m_wasPlaying;
   
    public bool IsOpen
    {
        // Reports open only after the in clip has finished, because m_isOpen flips as soon as
        // playback starts.
        get { return m_animationComponent.isPlaying == false && m_isOpen; }
    }

    public bool IsPlaying
    {
        get { return m_animationComponent.isPlaying; }
    }

    public float AnimationLength
    {
        get { return m_currentAnimation.length; }
    }

    private void Awake()
    {
        if (!m_isInitialized)
        {
            m_animationComponent = m_mesh.GetComponent<Animation>();
            List<AnimationState> animationsList = new List<AnimationState>();

            foreach (AnimationState animationState in m_animationComponent)
            {
                animationsList.Add(animationState);
            }

            // The Animation needs at least two states: the first one enumerated opens and the
            // second closes.
            m_inAnimation = animationsList[0];
            m_outAnimation = animationsList[1];
            m_currentAnimation = m_inAnimation;

            m_lightsIntensityValues = new List<float>();

            foreach (Light light in m_lights)
            {
                m_lightsIntensityValues.Add(light.intensity);
            }
        }
    }

	private void Update ()
    {
        // Detects the frame on which playback stops, since m_wasPlaying holds the previous frame's
        // value and is saved at the end of Update. The callback is cleared after one call.
        if (m_animationComponent.isPlaying == false && m_wasPlaying)
        {
            if (m_onAnimationFinished != null)
            {
                m_onAnimationFinished();
                m_onAnimationFinished = null;
            }
        }

        UpdateLightsFading();

        m_wasPlaying = m_animationComponent.isPlaying;
    }

    private void UpdateLightsFading()
    {
        if (m_isFading)
        {
            // The fade keeps running until the elapsed time passes the length of the clip that
            // started it.
            if (m_fadeTime <= m_currentAnimation.length)
            {
                m_fadeTime += Time.deltaTime;

                float lerpValue = (m_fadeTime / m_currentAnimation.length);

                // PlayAnimation has already flipped m_isOpen, so false means a close. For a clip
                // of length 2 with 0.5 elapsed, lerpValue is 0.25, which is inverted to 0.75 of
                // full intensity.
                if (m_isOpen == false)
                {
                    lerpValue = 1f - lerpValue;
                }
                
                for (int i = 0; i < m_lights.Length; i++)
                {
                    m_lights[i].intensity = Mathf.Lerp(0f, m_lightsIntensityValues[i], lerpValue);
                    m_lights[i].enabled = m_lights[i].intensity > 0f;
                }
            }
            else
            {
                m_isFading = false;
            }
        }
    }

    public void PlayAnimation(Action onAnimationFinishes = null)
    {
        // Calls made while a clip is playing are ignored, callback included. A null callback
        // leaves any stored one in place.
        if (m_animationComponent.isPlaying == false)
        {
            if (onAnimationFinishes != null)
            {
                m_onAnimationFinished = onAnimationFinishes;
            }

            if (m_isOpen)
            {
                m_currentAnimation = m_outAnimation;
            }
            else
            {
                m_currentAnimation = m_inAnimation;
            }

            m_animationComponent.Play(m_currentAnimation.name);

            m_isOpen = !m_isOpen;
            FadeLights();
        }
    }

    private void FadeLights()
    {
        m_isFading = true;
        m_fadeTime = 0f;
    }
}
