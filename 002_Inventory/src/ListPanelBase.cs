/*
 * Gives list panels a coroutine that fills a UITexture from a web image, hiding the texture when
 * the URL is empty or equals the placeholder address.
 */
using UnityEngine;
using System.Collections;

public class ListPanelBase : MonoBehaviour {

	const string mBasicImageURL = "http://images.sample-cdn.example/404";

	protected IEnumerator ImageLoad(UITexture uTextureMask,string imageUrl){
			if(imageUrl.Equals(string.Empty) || imageUrl.Equals(mBasicImageURL)){
						uTextureMask.gameObject.SetActive(false);
			yield return false;
				}else{
				// Copying the material lets this texture change without touching the shared
				// original.
				Material material = Object.Instantiate(uTextureMask.material) as Material;
				WWW wwwImage = new WWW(imageUrl);
				yield return wwwImage;
				uTextureMask.gameObject.SetActive(true);
				uTextureMask.material = material;
				uTextureMask.mainTexture = wwwImage.texture;
			}
		}
}
