/*
 * Each LateUpdate casts a 10-unit ray from the gun, hitting only the "3D" layer, and draws the
 * LineRenderer to the hit point or the ray's end. The ray is tilted 355 degrees about X unless the
 * turret's height type is ShootHeight1. A monster takes -CoinPower damage each time the same
 * target accumulates damageTime seconds of hit frames.
 */
using UnityEngine;

public class SallySpecialLazerGun : MonoBehaviour{

	public string sortingLayerName;
	public int sortingOrder;

	private LineRenderer _lineRenderer;
	private Vector3 _targetPosition;

	private Quaternion _bossRotate = Quaternion.Euler(new Vector3(355, 0, 0));
	private Quaternion _monsterRotate = Quaternion.Euler(new Vector3(0, 0, 0));

	#region Laser damage logic
	
	private int layerMask; //맞출 물체들의 레이어

	//데미지를 입힐 시간 
	public float damageTime;
	
	//지나간 시간
	float deltaTime;
	
	GameObject targetObject; //대상
	
	#endregion
	
	void Awake(){
		// The sorting layer and order are copied only once here, so later changes to the public
		// fields do not reach the renderer.
		_lineRenderer = GetComponent<LineRenderer>();
		_lineRenderer.sortingLayerName = this.sortingLayerName;
		_lineRenderer.sortingOrder = this.sortingOrder;
		layerMask = 1 << LayerMask.NameToLayer("3D"); //3D 레이어만 맞춘다. 
	}

	void Start(){
	
	}
	
	void LateUpdate(){
		Vector3 originalRotate = Vector3.zero;
		if(SallySpecialStageController.Instance.turretController.currentShootHeightType == CoinTurretController.ShootHeightType.ShootHeight1){
			originalRotate = this.transform.rotation * _monsterRotate * Vector3.forward;
			
		}else{
			originalRotate = this.transform.rotation * _bossRotate * Vector3.forward;
		}
	
		RaycastHit hit;
		Ray ray = new Ray(this.transform.position, originalRotate);
		if(Physics.Raycast(ray, out hit, 10, layerMask)){
			_targetPosition = hit.point;
			
			//몬스터가 선택 된 동안
			TestMonsterCollide(hit.collider.gameObject, hit.point);
			
		}else{
			// On a miss the end point is the direction scaled by 10, taken from the gun position.
			_targetPosition = this.transform.position + originalRotate * 10f;
		}
		
		_lineRenderer.SetPosition(0, this.transform.position);
		_lineRenderer.SetPosition(1, _targetPosition);
		
	}
	
	#region Laser Extension Method
	
	private void TestMonsterCollide(GameObject go, Vector3 hitPoint){

		SallySpecialMonsterBehaviour monster = go.GetComponent<SallySpecialMonsterBehaviour>();
		
		if(monster != null){
			// The first frame on a new monster only records it and zeroes the timer, so counting
			// starts the next frame. Misses and hits on other objects leave both target and timer
			// unchanged. With damageTime 0.5 at 60 fps, damage lands about every 30 frames.
			if(targetObject == monster.gameObject){
			
				deltaTime += Time.deltaTime;
				if(deltaTime >= damageTime){
					deltaTime = 0;
					
					// The damage is negative because SallySpecialMonster.SetDamage adds its
					// argument to hp.
					monster.SetDamage(-SallySpecialStageController.Instance.turretController.CoinPower, hitPoint);
				}
			}else{
				
				targetObject = monster.gameObject;
				deltaTime = 0;
			}
		}
	}
	
	#endregion
}
