/*
 * Each frame that its irradiation child's first sprite renderer is visible, it activates that
 * child and plays its Irradiation animation if the day-night cycle reports day.
 */
using UnityEngine;

public class ExitDoor : MonoBehaviour
{
	public GameObject irradiation;
	private Animator _irradiationAnim;
	private SpriteRenderer _irradiationRenderer;

	private void Awake()
	{
		_irradiationAnim = irradiation.GetComponent<Animator>();
		_irradiationRenderer = irradiation.GetComponentsInChildren<SpriteRenderer>()[0];
	}

	private void Update ()
	{
		if (_irradiationRenderer.isVisible) Irradiate();
	}
	
	private void Irradiate ()
	{
		if (Logic.GetInstance().dayNightCycle.IsDay())
		{
			irradiation.SetActive (true);
			_irradiationAnim.Play("Irradiation");
		}
	}
}
