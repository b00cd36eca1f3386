// Stands in for PathologicalGames PoolManager: a spawn pool that reuses despawned instances of each prefab.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

	public class SpawnPool : MonoBehaviour {

		public string poolName;

		// Despawned instances waiting for reuse, by prefab.
		private readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
		// Every instance this pool made, with its prefab.
		private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		private readonly HashSet<Transform> spawned = new HashSet<Transform>();

		void Awake() {
			if (string.IsNullOrEmpty(poolName))
				poolName = gameObject.name;
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() {
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
			Transform inst = TakeDespawned(prefab);
			if (inst == null) {
				inst = (Transform)Instantiate(prefab, pos, rot);
				inst.parent = transform;
				prefabOf[inst] = prefab;
			}
			inst.gameObject.SetActive(true);
			inst.position = pos;
			inst.rotation = rot;
			spawned.Add(inst);
			inst.gameObject.SendMessage("OnSpawned", this);
			return inst;
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) {
			Transform inst = Spawn(prefab.transform, pos, rot);
			ParticleSystem system = inst.GetComponent<ParticleSystem>();
			system.Play();
			return system;
		}

		public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot) {
			Transform inst = Spawn(prefab.transform, pos, rot);
			AudioSource source = inst.GetComponent<AudioSource>();
			source.Play();
			return source;
		}

		public void Despawn(Transform instance) {
			if (instance == null || IsDespawned(instance))
				return;
			spawned.Remove(instance);

			instance.gameObject.SendMessage("OnDespawned", this);
			instance.gameObject.SetActive(false);

			// An object this pool did not make is only deactivated: without its prefab it cannot be reused.
			Transform prefab;
			if (!prefabOf.TryGetValue(instance, out prefab))
				return;
			List<Transform> list;
			if (!despawned.TryGetValue(prefab, out list)) {
				list = new List<Transform>();
				despawned[prefab] = list;
			}
			list.Add(instance);
		}

		public void Despawn(Transform instance, float delay) {
			StartCoroutine(DespawnAfter(instance, delay));
		}

		private IEnumerator DespawnAfter(Transform instance, float delay) {
			yield return new WaitForSeconds(delay);
			Despawn(instance);
		}

		// An instance this pool made is either spawned or waiting in the despawned lists.
		private bool IsDespawned(Transform instance) {
			return prefabOf.ContainsKey(instance) && !spawned.Contains(instance);
		}

		private Transform TakeDespawned(Transform prefab) {
			List<Transform> list;
			if (!despawned.TryGetValue(prefab, out list))
				return null;
			while (list.Count > 0) {
				Transform inst = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				// An instance destroyed while it waited is dropped.
				if (inst != null)
					return inst;
			}
			return null;
		}
	}
}
