/*
 * Builds a fixed array of AI car instances under one parent object. It hands out the first
 * inactive car, or null when all are active. It can also deactivate and reset every car, or count
 * the active ones.
 */
using UnityEngine;

public class IACarsPool{
	private GameObject[] pool;
	
	public IACarsPool(int pCant){
		GameObject _tmp = new GameObject();
		_tmp.name = "IACarPool";
		pool = new GameObject[pCant];
		int cont = 0;
		// Cycles through the prefab list until pCant cars exist, so with 3 prefabs and pCant 7 the
		// cars come from prefabs 0,1,2,0,1,2,0.
		while(cont < pCant){
			foreach(GameObject iaCarPrefab in GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>().getIACarsList()){
				if(cont < pCant){
					pool[cont] = (GameObject) GameObject.Instantiate(iaCarPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                    pool[cont].transform.parent = _tmp.transform;
				}
				cont++;
			}
		}
		
	}
	
	public GameObject getIACar(){
		foreach(GameObject car in pool){
			if(car.GetComponent<IACarController>().getIsActive() == false){
				return car;
			}
		}

		return null;
	}
	
	public void init(){
		foreach(GameObject car in pool){
			car.GetComponent<IACarController>().setIsActive(false);
            car.transform.position = new Vector3(0f, 0f, 0f);
            car.transform.rotation = Quaternion.identity;
		}
	}

    public int cantIACarActive() {
        int cont = 0;
        foreach (GameObject car in pool) {
            if (car.GetComponent<IACarController>().getIsActive()){
                cont++;
            }
        }
        return cont;
    }


}
