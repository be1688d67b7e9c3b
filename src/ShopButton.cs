/*
 * Declares a MonoBehaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
