using UnityEngine;
using System.Collections;


//this will be attached to every enemy using shield
//this is the parent of shield  ball
public class EnemyShield : MonoBehaviour {
	public EShieldBehavior BulbVisibility;

	public GameObject DestroyEffectPrefab;
	public float DestroyEffectLenght;

	public float bulbVisibilityTime = 0.5f;

	public AnimationCurve ShieldStrenght;

	Color tmepColor;

	public MeshRenderer mr;


	float time;
	float tempTime;

	void Awake() {
		// Only invisible shields record the material colour that the flash later fades to and
		// restores.
		if(BulbVisibility == EShieldBehavior.INVISIBLE) {
			if(mr != null) {
				mr.enabled = false;
				tmepColor = mr.sharedMaterial.color;				
			}
		}
	}

	/// <summary>
	/// After two seconds this replaces any inspector-assigned renderer with this object's own one.
	/// </summary>
	IEnumerator Start() {
		//we wait static objects to init
		yield return new WaitForSeconds(2f);

		mr = GetComponent<MeshRenderer>();
		// Changes to sharedMaterial reach every renderer that uses the same material.
		mr.sharedMaterial.SetFloat("_StrengthMultiplier", 1.2f);
	}

	//this is called externaly
	public void DestroyShield() {
		if(DestroyEffectPrefab != null) {
			GameObject effect = Instantiate(DestroyEffectPrefab, transform.position, Quaternion.identity);
			Destroy(effect, DestroyEffectLenght);
		}

		Destroy (gameObject);
	}

	//this is called externaly
	public void ShowBulb() {
		// Only an earlier flash is cancelled, not Start or a pending ShieldActivationC.
		StopCoroutine("ShowBulbAnimation");

		tempTime = 0;
		StartCoroutine ("ShowBulbAnimation");
	}

	//this is called externaly
	public void ChangeShieldColor(Color col) {
		mr.sharedMaterial.SetColor("_Color", col);
	}


	//this is called externaly
	public Color GetShieldColor {
		get {
			return mr.sharedMaterial.GetColor("_Color");
		}
	}

	//this are called externaly
	public Material GetCurrentShieldMaterial() {
		// Reading mr.material gives this renderer its own material instance, separate from
		// sharedMaterial.
		return mr.material;
	}

	//this are called externaly
	public void ChangeShieldMaterial(Material mat) {
		mr.material = mat;
	}

	//this are called externaly
	public void ShieldActivation(bool state) {
		StartCoroutine(ShieldActivationC(state));
	}

	/// <summary>
	/// Waits 0.2 s once if no renderer is set yet, and does not check again.
	/// </summary>
	IEnumerator ShieldActivationC(bool state) {
		if( mr == null ) {
			yield return new WaitForSeconds( 0.2f );
		}

		if(state == true) {
			mr.enabled = true;
			// The first child is toggled together with the renderer, so the shield must have at
			// least one child.
			transform.GetChild(0).gameObject.SetActive (true);
		} else {
			mr.enabled = false;
			transform.GetChild(0).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Fades alpha up over bulbVisibilityTime, then back down. Example: with 0.5 s and tempTime at
	/// 0.25, alpha is half of the stored alpha.
	/// </summary>
	IEnumerator ShowBulbAnimation() {
		if(mr == null)
			yield break;
		if(mr != null) {
			mr.enabled = true;
		}

		while(tempTime < bulbVisibilityTime) {
			float per = tempTime / bulbVisibilityTime;

			mr.sharedMaterial.color = new Color(tmepColor.r, tmepColor.g, tmepColor.b, per * tmepColor.a);
			tempTime += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}


		//fade out
		while(tempTime > 0) {
			float per = tempTime / bulbVisibilityTime;
			
			mr.sharedMaterial.color = new Color(tmepColor.r, tmepColor.g, tmepColor.b, per * tmepColor.a);
			tempTime -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}

		if(mr != null) {
			mr.enabled = false;
			mr.sharedMaterial.color = tmepColor;
		}

		tempTime = 0;
	}
}
