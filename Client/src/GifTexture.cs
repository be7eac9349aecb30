/*
 * Cycles a UITexture through Frames once per Update. The shown frame is (int)(counter * speed) mod
 * the frame count, so speed 0.1 holds each frame for ten Update calls, which ties the rate to the
 * frame rate.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices; 
 
public class GifTexture : MonoBehaviour
{
    public UITexture tex;
    public float speed = 0.1f;
    public List<Texture2D> Frames = new List<Texture2D>();
    private int _index;
 
    public bool LoadFromBytes(byte[] bytes)
    {
        return true;
    }
 
    void Update()
    {
        if (Frames.Count == 0) return;
        
        _index++;        
        tex.mainTexture = Frames[(int)(_index * speed) % Frames.Count];
    }
}
