/*
 * Attaches one particle effect to the equipped weapon, shaping its emitter from the weapon's mesh
 * and emitting only while the spell controller reports enchantment and the weapon is not a pistol.
 */
using UnityEngine;

public class SpellWeaponParticles : MonoBehaviour {

	static SpellWeaponParticles _instance;
	ParticleSystem ps;

	public static SpellWeaponParticles Instance {
		get {
			// A failed lookup leaves the field null, so the search repeats on the next access.
			if (_instance == null)
				_instance = GameObject.FindObjectOfType<SpellWeaponParticles> ();
			return _instance;
		}
	}

	public void ChangeWeaponTo(Weapon weapon) {
		bool shouldShow = SpellController.Instance.isEnchanted;

		if (weapon.itemType == ItemType.Pistol) {
			shouldShow = false;
		}

		if (!ps) {
			ps = GetComponent<ParticleSystem> ();
		}

		var emission = ps.emission;

		emission.enabled = shouldShow;

		MeshFilter meshFilter = weapon.weaponObject.GetComponentInChildren<MeshFilter> ();

		Mesh meshToUse;
		// Without a MeshFilter, the mesh comes from a SkinnedMeshRenderer.
		if (!meshFilter) {
			meshToUse = weapon.weaponObject.GetComponentInChildren<SkinnedMeshRenderer> ().sharedMesh;
		} else {
			meshToUse = meshFilter.sharedMesh;
		}

		var shape = ps.shape;
		shape.mesh = meshToUse;
		// Advances the system 100 seconds so particles already cover the new mesh.
		ps.Simulate (100f);

		transform.SetParent (weapon.weaponObject.transform);

		// Resetting local values centres the effect on the weapon.
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		gameObject.SetActive (false);
		gameObject.SetActive (true);

	}
}
