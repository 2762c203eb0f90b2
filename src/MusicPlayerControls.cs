/*
 * Plays clips from a serialized list through one AudioSource and ramps its volume between a
 * fade-in level and a fade-out level. FadeIn and FadeOut share one stored coroutine handle, so a
 * new fade stops the running one and continues from the current volume. Each fade that runs to the
 * end raises OnMusicFadeComplete with its direction. DelayPlayMusicByIndex waits, switches the
 * clip, then fades in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

public class MusicPlayerControls : PersistentSingleton<MusicPlayerControls>
{
    [Header("音源组件")]
    [SerializeField]
    private AudioSource _audioSource;

    [Header("音乐列表")]
    [SerializeField]
    private List<AudioClip> _clips;

    public AudioSource audioSource { get { return _audioSource; } }
    public List<AudioClip> clips { get { return _clips; } }

    [Header("是否在一开始淡入")]
    [SerializeField]
    private bool _fadeInOnStart;

    [Header("淡入/淡出持续时间")]
    [SerializeField]
    private float _fadeDuration = 2;

    [Header("淡入完成音量")]
    public float _fadeInVolume = 1;

    [Header("淡出完成音量")]
    public float _fadeOutVolume = 0;

    [HideInInspector]
    public GameSceneName _sceneName;

    /// <summary>
    /// Handle of the running fade, stopped before any new fade starts so only one coroutine writes
    /// the volume at a time.
    /// </summary>
    private Coroutine _fadeCoroutine;

    /// <summary>
    /// Raised only when a fade finishes its loop; the argument is true for a fade in and false for
    /// a fade out.
    /// </summary>
    public event Action<bool> OnMusicFadeComplete;

    private void Start()
    {
        // With fade-in on start, the volume first drops to the fade-out level so the ramp starts
        // from there.
        if (_fadeInOnStart)
        {
            if (_audioSource != null)
                _audioSource.volume = _fadeOutVolume;
            FadeIn(_fadeDuration);
        }
        else
        {
            if (_audioSource != null)
                _audioSource.volume = _fadeInVolume;
        }
    }
    public void FadeIn(float duration)
    {
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
        }
        // Starting from the current volume lets a fade in that replaces an unfinished fade out
        // continue from where the volume stopped.
        _fadeCoroutine = StartCoroutine(BeginFade(_audioSource.volume, _fadeInVolume, duration, true));
    }

    public void FadeOut(float duration)
    {
        if (_fadeCoroutine != null)
        {
            StopCoroutine(_fadeCoroutine);
        }
        _fadeCoroutine = StartCoroutine(BeginFade(_audioSource.volume, _fadeOutVolume, duration, false));
    }

    public void PlayMusicByIndex(int index)
    {
        if (_clips != null)
        {
            // An index at or past Count is ignored, and the current clip keeps playing.
            if (index < _clips.Count)
            {
                _audioSource.Stop();
                _audioSource.clip = _clips[index];
                _audioSource.Play();
                
            }
        }
    }

    public void DelayPlayMusicByIndex(float time, float duration, int index)
    {
        StartCoroutine(PlayMusic(time, duration, index));
    }

    /// <summary>
    /// This coroutine is not stored in _fadeCoroutine, so FadeIn and FadeOut cannot cancel the
    /// pending switch. For example, time 1.5 and duration 2 wait 1.5 seconds and then ramp up over
    /// about 2 seconds.
    /// </summary>
    IEnumerator PlayMusic(float time, float duration, int index)
    {
        yield return new WaitForSeconds(time);

        PlayMusicByIndex(index);
        FadeIn(duration);
    }

    private IEnumerator BeginFade(float startVolume, float endVolume, float duration, bool isFadeIn)
    {
        var timer = 0f;

        while (timer <= duration)
        {
            // The fraction timer / duration grows from 0 toward 1. With duration 2 and 0.5-second
            // frames, the volume moves a quarter of the way each frame.
            _audioSource.volume = Mathf.Lerp(startVolume, endVolume, timer / duration);
            timer += Time.deltaTime;
            yield return null;
        }

        // The last loop pass can end with the fraction just under 1, so the exact target level is
        // set here.
        if(isFadeIn)
        {
            _audioSource.volume = _fadeInVolume;
        }
        else
        {
            _audioSource.volume = _fadeOutVolume;
        }

        if (OnMusicFadeComplete != null)
        {
            OnMusicFadeComplete(isFadeIn);
        }
    }
}
