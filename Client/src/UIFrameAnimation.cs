/*
 * Shows m_SpriteNameList on mSprite in turn at mFPS frames per second, using RealTime.deltaTime,
 * and optionally makes each frame pixel perfect. It needs at least two names and runs only in play
 * mode.
 */
using UnityEngine;

public class UIFrameAnimation : MonoBehaviour
{
    public string[] m_SpriteNameList;
    public UISprite mSprite;

    // Frames per second
    public uint mFPS = 30;

    //是否自动重复
    public bool mLoop = true;

    //是否重新调整大小
    public bool mSnap = true;

    private float m_elapsed = 0.0f;
    private int m_frameIndex = 0;

    //默认循环播放
    bool m_isPlaying = true;

    void Update()
    {
        if (m_isPlaying && m_SpriteNameList.Length > 1 && Application.isPlaying && mFPS > 0)
        {
            m_elapsed += RealTime.deltaTime;
            float interval = 1.0f / mFPS;
            if (interval < m_elapsed)
            {
                // Keeps the leftover time instead of zeroing it, and advances at most one frame
                // per Update.
                m_elapsed = (interval > 0.0f) ? m_elapsed - interval : 0.0f;

                if (++m_frameIndex >= m_SpriteNameList.Length)
                {
                    m_frameIndex = 0;
                    // Without looping, playing stops after wrapping and the sprite is not
                    // reassigned, so the last frame stays shown.
                    m_isPlaying = mLoop;
                }

                if (m_isPlaying)
                {
                    mSprite.spriteName = m_SpriteNameList[m_frameIndex];
                    if (mSnap) mSprite.MakePixelPerfect();
                }
            }
        }
    }
}
