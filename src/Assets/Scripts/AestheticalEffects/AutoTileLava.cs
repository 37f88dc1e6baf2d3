using UnityEngine;

public class AutoTileLava : MonoBehaviour {

	Material textuuri;
	float scale;
	// Use this for initialization
	void Start () {
		scale = 2.5f * gameObject.transform.lossyScale.y;
		textuuri = gameObject.GetComponent<MeshRenderer>().materials[0];
		// Horizontal tiling is width divided by 2.5 times height, so width 10 and height 2 give 2
		// repeats.
		textuuri.SetTextureScale("_MainTex", new Vector2((gameObject.transform.lossyScale.x)/scale, 1));
	}
	
	// Update is called once per frame
	void Update () {
	}
}
