/*
 * Plays a frame animation by swapping the mainTexture of the UITexture on this object through the
 * Textures list, at mFPS frames per second of real time. Play, Pause and ResetToBeginning only
 * change the active flag and the index; Update does the stepping. Textures must be set before the
 * first Update, which reads its Count.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITextureAnimation : MonoBehaviour
{
    public List<Texture> Textures { get; set; }

    public int frames { get { return Textures.Count; } }

    public int mFPS = 30;
    public bool mLoop = true;

    protected UITexture mTexture;

    protected bool mActive = true;
    protected float mDelta = 0f;
    protected int mIndex = 0;

    public int framesPerSecond
    {
        get
        {
            return mFPS;
        }
        set
        {
            mFPS = value;
        }
    }

    public bool loop
    {
        get
        {
            return mLoop;
        }
        set
        {
            mLoop = value;
        }
    }

    public bool isPlaying { get { return mActive; } }

    void Awake()
    {
        if (mTexture == null)
            mTexture = GetComponent<UITexture>();
    }

    protected virtual void Update()
    {
        // Lists of zero or one frame, or an mFPS of zero or less, never step.
        if (mActive && Textures.Count > 1 && Application.isPlaying && mFPS > 0)
        {
            mDelta += RealTime.deltaTime;
            float rate = 1f / mFPS;

            // At most one frame advances per Update, and one interval is subtracted. Example: at
            // 30 fps the interval is about 0.0333 s, so a delta of 0.05 moves one frame and keeps
            // 0.0167.
            if (rate < mDelta)
            {
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                // Passing the last frame resets the index to 0; without loop, mActive goes false
                // and the texture is not replaced, so the last frame shown stays.
                if (++mIndex >= Textures.Count)
                {
                    mIndex = 0;
                    mActive = mLoop;
                }

                if (mActive)
                {
                    mTexture.enabled = false;
                    mTexture.mainTexture = Textures[mIndex];
                    mTexture.enabled = true;
                }
            }
        }
    }

    public void Play()
    {
        mActive = true;
    }

    public void Pause()
    {
        mActive = false;
    }

    /// <summary>
    /// Reset the animation to the beginning.
    /// </summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        // Shows frame 0 at once when a texture and at least one frame exist.
        if (mTexture != null && Textures.Count > 0)
        {
            mTexture.mainTexture = Textures[mIndex];
        }
    }
}
