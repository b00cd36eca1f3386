// Stands in for LeanTween's visual editor (LeanTweenVisual): named tween groups that print when played and report completion.
using System;
using System.Collections;
using UnityEngine;

namespace LTVisual {

	public class LeanTweenGroup {

		public string name;
		// Seconds the group's tweens run.
		public float time;
		// Message sent to the component's own GameObject when the group completes; empty for none.
		public string message;
	}

	public class LeanTweenVisual : MonoBehaviour {

		public LeanTweenGroup[] groups;

		public void Play(string group) {
			Console.WriteLine("tween " + gameObject.name + ": " + group);

			LeanTweenGroup found = FindGroup(group);
			if (found != null)
				StartCoroutine(Complete(found));
		}

		private IEnumerator Complete(LeanTweenGroup group) {
			yield return new WaitForSeconds(group.time);
			if (!string.IsNullOrEmpty(group.message))
				gameObject.SendMessage(group.message);
		}

		private LeanTweenGroup FindGroup(string name) {
			return groups == null ? null : Array.Find(groups, g => g != null && g.name == name);
		}
	}
}
