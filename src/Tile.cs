/*
 * Builds an inactive quad for the tile and attaches its model. "Wall" gets a solid 2x2x1 box
 * collider, and any other type gets a 1x1x1 trigger box. The quad is activated only after
 * everything is attached.
 */
using UnityEngine;

public class Tile : MonoBehaviour {

public GameObject modelObject;
public BoxCollider box;

public void init(string type){

modelObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
// The quad's own collider is turned off, so only the added box collides.
modelObject.collider.enabled = false;


		modelObject.SetActive (false);

	if(type == "Wall"){
			
			Component objectType = modelObject.AddComponent("TileWallModel"); // this is to give it an apparent tyoe
			box = modelObject.AddComponent("BoxCollider") as BoxCollider;
			box.center = objectType.transform.position;
			box.size = new Vector3(2,2,1);
			((TileWallModel)objectType).init(this);
			
		}
		else{
			Component objectType = modelObject.AddComponent("TileFloorModel"); // this is to give it an apparent tyoe
			box = modelObject.AddComponent("BoxCollider") as BoxCollider;
			box.center = objectType.transform.position;
			box.size = new Vector3(1,1,1);
			box.isTrigger = true;
			((TileFloorModel)objectType).init(this);
		}
				modelObject.SetActive (true);

}


}
