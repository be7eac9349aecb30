/*
 * Scrolls a texture by moving its offset on a shared material, so every renderer using that
 * material scrolls too.
 */
using UnityEngine;

public class uvAnimation : MonoBehaviour {
	public int materialIndex = 0;
	public string textureName = "_MainTex";
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
 
	Vector2 uvOffset = Vector2.zero;
 
	private Renderer _renderer;
	private Material _sharedMaterial;
 
	void Start() {
		_renderer = GetComponent<Renderer>();
		_sharedMaterial = _renderer.sharedMaterials[ materialIndex ];
	}
 
	void Update() {
		uvOffset += ( uvAnimationRate * Time.deltaTime );
 
		// Wraps each axis back into 0..1. With rate (1,0), an offset of 1.01 becomes 0.01.
		if ( uvOffset.x > 1.0f ) {
			uvOffset.x -= 1;
		}
		if ( uvOffset.x < 0.0f ) {
			uvOffset.x += 1;
		}
		if ( uvOffset.y > 1.0f ) {
			uvOffset.y -= 1;
		}
		if ( uvOffset.y < 0.0f ) {
			uvOffset.y += 1;
		}
				
		if ( _renderer.enabled && _sharedMaterial != null ) {
			_sharedMaterial.SetTextureOffset( textureName, uvOffset );
		}
	}
}
