/*
 * Enlarges a prop once at Start by a random factor from 1.0 to 1.8 of the scale it had on Awake.
 */
using UnityEngine;

public class BackgroundPropScaling : MonoBehaviour
{
	private Vector3 _originalScale;

	private void Awake()
	{
		_originalScale = transform.localScale;
	}

	private void Start()
	{
		transform.localScale = _originalScale * Random.Range(1.0f, 1.8f);
	}
}
