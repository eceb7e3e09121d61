// Stand-in for the EZParallax background plugin: the fields src/ sets and InitializeParallax (no layers here).
using UnityEngine;

public class EZParallax : MonoBehaviour
{
	public bool m_autoInitialize = true;
	public GameObject mainCamera;
	public GameObject Player;

	void Start()
	{
		if (m_autoInitialize) InitializeParallax();
	}

	public void InitializeParallax()
	{
	}
}
