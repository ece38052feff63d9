using UnityEngine;

// On the character model: puts the chosen skin's material on its renderer.
public class SelectSkin : MonoBehaviour {
  public Material[] skinMaterials;                // One a skin, in SkinsData's order
  
  // -1 keeps the default material
  public void ChangeMaterial(int skin) {
    if (skin >= 0) {
      GetComponent<Renderer>().material = skinMaterials[skin];
    }
  }
}
