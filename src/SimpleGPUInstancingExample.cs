/*
 * Spawns 1000 randomly coloured copies of Prefab, with instancing enabled on InstancedMaterial.
 */
using UnityEngine;

public class SimpleGPUInstancingExample : MonoBehaviour
{
	public Transform Prefab;
	public Material InstancedMaterial;
	
	private void Awake()
	{
		InstancedMaterial.enableInstancing = true;
		int boundary = 5;

		for(int i= 0; i< 1000; i++) //spawn something ridiculous to see the benefit of GPU instancing
		{
			// boundary is an int, so Random.Range returns whole numbers: x and z run from -5 to 4,
			// and y from 0 to 9.
			Transform t = Instantiate(Prefab, new Vector3(Random.Range(-boundary,boundary), boundary + Random.Range(-boundary,boundary), Random.Range(-boundary,boundary)), Quaternion.identity);
			
			MaterialPropertyBlock block = new MaterialPropertyBlock();
			Color c = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
			block.SetColor("_Color", c);
			
			t.GetComponent<MeshRenderer>().SetPropertyBlock(block);
		}
	}
}
