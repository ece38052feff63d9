/*
 * Describes one coin bundle: display name, store SKU and coin amount.
 */
using UnityEngine;

[System.Serializable]
public class CoinsPackage  {
	public string name ;
	public string SKU_ID ;
	public int amount ;

}
