/*
 * Asset holding coin packages; the indexer returns the first whose name or SKU matches, else null.
 */
using UnityEngine;

public class CoinsPackageList : ScriptableObject {
		
	public CoinsPackage[] packages ; 
	
	public CoinsPackage this[string name]
	{
		get 
		{
						foreach (CoinsPackage p in packages) {
								if (p.name == name || p.SKU_ID == name)
										return p;
						}
						return null;
				}
        
    }

}
