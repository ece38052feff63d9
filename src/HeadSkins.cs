/*
 * Serializable skin type for heads that adds nothing to its Skins base.
 */
using UnityEngine;

[System.Serializable]
public class HeadSkins : Skins {
 
  
}
