using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageAnimator : MonoBehaviour
{
    /// <summary>
    /// Default animation wrap mode
    /// </summary>
    public WrapMode defaultWrapMode;

    /// <summary>
    /// Index of animationList to be played OnEnable
    /// </summary>
    public int iPlayOnStartIndex;

    #region The ImageList Class
    /// <summary>
    /// This is a list class which holds an array of sprites which denote a single frame
    /// Each ImageList is 1 animation
    /// Size of this array will be the size of animationList
    /// </summary>
    [System.Serializable]
    public class ImageAnimation
    {
        public string animName;
        public Sprite[] images;
        public WrapMode wrapMode;
        public int fps;
    }
    #endregion

    /// <summary>
    /// An array of animations
    /// </summary>
    public ImageAnimation[] animList;

    /// <summary>
    /// Current frame index
    /// </summary>
    public int iFrame;

    /// <summary>
    /// This boolean will decide whether the animation should play when it is enabled
    /// </summary>
    public bool bPlayOnStart = true;

    private bool bPlaying; // used to determine if the image animation is playing
    private bool bPaused; // used to determine if the image animation is paused
    private bool bChangingFrame; // used to show if the change image coroutine is changing frames

    // Index of animation currently playing
    private int iLastAnimation = 0;

    private Image mainsprite;
    private bool pong = false;

    /// <summary>
    /// This function will play the first animation in the list
    /// </summary>
    public void Play()
    {
        PerformPlay(0);
    }

    /// <summary>
    /// Plays animation with the name specified.
    /// Will do nothing if an animation is not found in the animList
    /// </summary>
    /// <param name="anim">Name of the animation</param>
    public void Play(string anim)
    {
        for (int i = 0; i < animList.Length; i++)
        {
            if (animList[i].animName == anim)
            {
                PerformPlay(i);
                break;
            }
        }
    }

    /// <summary>
    /// Plays animation at the specified index in the animList
    /// </summary>
    /// <param name="animIndex">The animation index</param>
    public void Play(int animIndex)
    {
        PerformPlay(animIndex);
    }

    /// <summary>
    /// Works the same as Play(string)
    /// </summary>
    /// <param name="anim"></param>
    public void PlayByName(string anim)
    {
        for (int i = 0; i < animList.Length; i++)
        {
            if (animList[i].animName == anim)
            {
                PerformPlay(i);
                break;
            }
        }
    }

    /// <summary>
    /// Starts the requested animation unless it is already playing.
    /// </summary>
    /// <param name="animIndex">The animation index</param>
    void PerformPlay(int animIndex)
    {
        // restart if another animation is requested, or playback is paused or stopped
        if (animIndex != iLastAnimation || bPaused || !bPlaying)
        {
            StopAllCoroutines();
            StartCoroutine(ChangeSprite(animIndex));
        }
    }

    public void EditorPlay(int animIndex)
    {
        ImageAnimation anim = animList[animIndex];

        // Reset the frame index when a different animation is requested
        if (animIndex != iLastAnimation)
        {
            iLastAnimation = animIndex;
            bChangingFrame = false;
            iFrame = 0;
        }

        if (!bChangingFrame)
        {
            bChangingFrame = true;
            bPlaying = true;
            if (iFrame >= anim.images.Length)
            {
                iFrame = 0;
            }
            mainsprite.sprite = anim.images[iFrame];
            bChangingFrame = false;
            iFrame++;
        }
    }

    /// <summary>
    /// Coroutine to change image repeatedly
    /// Pre-condition: animIndex is in range of animList
    /// Post-condition: Recursive function, once frames are over, if loop mode is on, it calls itself
    /// </summary>
    /// <param name="animIndex">Animation index</param>
    protected IEnumerator ChangeSprite(int animIndex)
    {
        ImageAnimation spriteAnim = animList[animIndex];
        WrapMode wrap = spriteAnim.wrapMode == WrapMode.Default ? defaultWrapMode : spriteAnim.wrapMode;
        bool playNext = true;

        // Reset the frame index when a different animation is requested
        if (animIndex != iLastAnimation)
        {
            iLastAnimation = animIndex;
            bChangingFrame = false;
            iFrame = 0;
            pong = false;
        }

        if (!bChangingFrame)
        {
            bChangingFrame = true;
            bPlaying = true;
            bPaused = false;
            if (pong ? iFrame <= -1 : iFrame >= spriteAnim.images.Length)
            {
                switch (wrap)
                {
                    case WrapMode.Default:
                    case WrapMode.Once:
                    case WrapMode.ClampForever:
                        iFrame = spriteAnim.images.Length - 1;
                        playNext = false;
                        break;
                    case WrapMode.Loop:
                        iFrame = 0;
                        break;
                    case WrapMode.PingPong:
                        if (!pong)
                        {
                            iFrame = spriteAnim.images.Length > 1 ? spriteAnim.images.Length - 2 : spriteAnim.images.Length - 1;
                            pong = true;
                        }
                        else
                        {
                            iFrame = spriteAnim.images.Length > 1 ? 1 : 0;
                            pong = false;
                        }
                        break;
                }
            }
            mainsprite.sprite = spriteAnim.images[iFrame];
            yield return new WaitForSeconds(1f / spriteAnim.fps);
            bChangingFrame = false;
            iFrame += pong ? -1 : 1;
            if (playNext)
            {
                StartCoroutine(ChangeSprite(animIndex));
            }
            else
            {
                bPlaying = false;
                iFrame = 0;
            }
        }
    }

    /// <summary>
    /// Stop playback completely, next time play is called it will start from the first frame
    /// iFrame is set to 0
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        iFrame = 0;
        bPlaying = false;
        bPaused = false;
        bChangingFrame = false;
        pong = false;
    }

    /// <summary>
    /// Stops playback, but resumes from the last played frame next time play is called.
    /// </summary>
    public void Pause()
    {
        StopAllCoroutines();
        bPlaying = false;
        bPaused = true;
        bChangingFrame = false;
    }

    /// <summary>
    /// This function will return the animation attached to the animation index recently played
    /// use .isPlaying to validate that this function is actually returning an animation
    /// </summary>
    /// <returns>Name of the animation played recently</returns>
    public string Playing()
    {
        return animList[iLastAnimation].animName; //return the last played animation
    }

    /// <summary>
    /// Boolean function to check if ImageAnimation is currently playing
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return bPlaying;
        }
    }

    /// <summary>
    /// Run-time only editing function, can be called from somewhere externally to query the animList for a specific animation name
    /// Will return -1 and log error to console if the animation does not exist
    /// </summary>
    /// <param name="requestedAnimationName">The requested animation name</param>
    /// <returns>The animation index</returns>
    public int GetAnimationIndex(string requestedAnimationName)
    {
        for (int i = 0; i < animList.Length; i++)
        {
            if (animList[i].animName == requestedAnimationName)
            {
                return i;
            }
        }
        Debug.LogError("No animation \"" + requestedAnimationName + "\" found.");
        return -1;
    }

    /// <summary>
    /// This function will return the name of the animation at the specified index for re-assignment
    /// </summary>
    /// <param name="requestedAnimationIndex">The animation index</param>
    /// <returns>The animation name</returns>
    public string GetAnimationName(int requestedAnimationIndex)
    {
        if (requestedAnimationIndex <= animList.Length - 1 && requestedAnimationIndex >= 0)
        {
            return animList[requestedAnimationIndex].animName;
        }
        else if (requestedAnimationIndex < 0 || requestedAnimationIndex > animList.Length - 1)
        {
            Debug.LogError("Requested index is out of range");
            return string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    void OnEnable()
    {
        mainsprite = GetComponentInChildren<Image>();
        if (bPlayOnStart)
        {
            Play(iPlayOnStartIndex);
        }
    }

    void OnDisable()
    {
        Stop();
    }
}
