/*
 * Fades the screen by lerping an Image's color between a fade-in color and a fade-out color over a
 * set time. It follows the same scheme as the music volume fade: one stored coroutine, so a new
 * fade cancels the old one and starts from the current color. OnFadeComplete reports the direction
 * when a fade finishes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils
{
    // This script controls the method of the screen fading.
    public class VRCameraFade : MonoBehaviour
    {
        [Header("屏幕淡入/淡出 Image 组件")]
        [SerializeField]
        private Image m_FadeImage;

        [Header("屏幕淡入颜色")]
        public Color m_FadeInColor = Color.clear;
        [Header("屏幕淡出颜色")]
        public Color m_FadeOutColor = Color.black;

        [Header("是否在一开始淡入")]
        [SerializeField]
        private bool m_FadeInOnStart;

        [Header("淡入/淡出持续时间")]
        [SerializeField]
        private float m_FadeDuration = 2;


        /// <summary>
        /// Handle of the active fade, stopped by FadeIn and FadeOut so two fades never write the
        /// color at once.
        /// </summary>
        private Coroutine m_FadeCoroutine;


        public event Action<bool> OnFadeComplete;


        // Use this for initialization
        private void Start()
        {
            // A fade-in on start first sets the fade-out color, black by default, so the screen
            // begins covered.
            if (m_FadeInOnStart)
            {
                if(m_FadeImage != null)
                {
                    m_FadeImage.color = m_FadeOutColor;
                }
                FadeIn(m_FadeDuration);
            }
            else
            {
                if (m_FadeImage != null)
                {
                    m_FadeImage.color = m_FadeInColor;
                }
            }
        }


        public void FadeIn(float duration)
        {
            if (m_FadeCoroutine != null)
            {
                StopCoroutine(m_FadeCoroutine);
            }

            m_FadeCoroutine = StartCoroutine(BeginFade(m_FadeImage.color, m_FadeInColor, duration, true));
        }


        public void FadeOut(float duration)
        {
            if (m_FadeCoroutine != null)
            {
                StopCoroutine(m_FadeCoroutine);
            }

            m_FadeCoroutine = StartCoroutine(BeginFade(m_FadeImage.color, m_FadeOutColor, duration, false));
        }


        private IEnumerator BeginFade(Color startCol, Color endCol, float duration, bool isFadeIn)
        {
            var timer = 0f;

            while (timer <= duration)
            {
                // Color.Lerp blends every channel, including alpha, so halfway from black to clear
                // gives (0, 0, 0, 0.5).
                m_FadeImage.color = Color.Lerp(startCol, endCol, timer/duration);
                timer += Time.deltaTime;
                yield return null;
            }

            // The last loop pass can stop short of a fraction of 1, so the exact target color is
            // set here.
            if (isFadeIn)
            {
                m_FadeImage.color = m_FadeInColor;
            }
            else
            {
                m_FadeImage.color = m_FadeOutColor;
            }

            if (OnFadeComplete != null)
            {
                OnFadeComplete (isFadeIn);
            }
        }
    }
}
