/*
 * Gives a speed-up from the supporting animal to each animal whose attack sensor enters this
 * trigger, once per animal; SetUp must supply the supporter.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 応援006
 */
public class Support_006 : MonoBehaviour
{
	private float mSpeedUpRate;
	private AnimalController mAnimalController;
	/// <summary>
	/// Animals already handled here, so each is counted at most once per support object.
	/// </summary>
	private HashSet<AnimalController> mAlreadySupport;
	
	/**
	 * 初期化
	 */
	public void SetUp(AnimalController iAnimalController)
	{
		this.mAnimalController = iAnimalController;
	}
	
	/**
	 * 有効
	 */
	void OnTriggerEnter(Collider iCollider)
	{
		AttackSensor aAttackSensor = iCollider.GetComponent<AttackSensor>();
		if(aAttackSensor != null)
		{
			AnimalController aAnimal = aAttackSensor.GetAnimal();
			if(aAnimal != null)
			{
				// センサーの判定半径
				float aRadius = GetComponent<SphereCollider>().radius;
			
				// Y軸を抜いた距離
				Vector3 aSensorPosition = aAttackSensor.transform.position;
				Vector3 aSupportPosition = this.transform.position;
				aSensorPosition.y	= 0f;
				aSupportPosition.y	= 0f;
				// Only horizontal distance counts: with radius 2, a sensor 1.5 away sideways
				// passes whatever its height.
				if(Vector3.Distance(aSensorPosition, aSupportPosition) <= aRadius)
				{
					if(this.mAlreadySupport.Contains(aAnimal) == false)
					{
						this.mAlreadySupport.Add(aAnimal);
					
						// SpeedUp
						if(aAnimal != this.mAnimalController)
						{
							aAnimal.AddSpeedUp(this.mAnimalController);
						}
					}
				}
			}
		}
	}
	
	void Awake()
	{
		this.mAlreadySupport = new HashSet<AnimalController>();
	}
}
