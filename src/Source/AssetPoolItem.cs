/*
 * Pooled scene object that is reattached under a parent with its local transform reset, and
 * switched on or off through overridable Activate and Deactivate.
 */
using UnityEngine;

public class AssetPoolItem : BaseMonoBehaviour {
	[HideInInspector]
	public int subAssetId;

	public void Activate(Transform parent, bool isLast = true) {
		transform.SetParent(parent);
		// SetParent leaves the object as the last child; passing isLast false moves it to the
		// front instead.
		if (!isLast) {
			transform.SetAsFirstSibling();
		}
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		Activate();
	}

	public virtual void Activate() {
		gameObject.SetActive(true);
	}

	public virtual void Deactivate() {
		gameObject.SetActive(false);
	}

	void OnDestroy() {
	}
}
