/*
 * Sets the first material's main texture tiling and offset once at start from world scale and
 * position, so the texture repeats by world size and lines up between objects with equal scale.
 */
using UnityEngine;

public class AutoTileTextures : MonoBehaviour {

	Material textuuri;
	public float scale;
	// Use this for initialization
	void Start () {
		textuuri = gameObject.GetComponent<MeshRenderer>().materials[0];
		textuuri.SetTextureScale("_MainTex", new Vector2(gameObject.transform.lossyScale.x * scale, gameObject.transform.lossyScale.y* scale));
		textuuri.SetTextureOffset("_MainTex", new Vector2(gameObject.transform.position.x*scale - gameObject.transform.lossyScale.x/2*scale, gameObject.transform.position.y * scale - gameObject.transform.lossyScale.y / 2 * scale));
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
