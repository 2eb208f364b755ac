/*
 * Every 5 seconds, moves a weather value in 0 to 1 by a random step of up to ±0.2, then maps it to
 * five intensity levels that set the particle system's emission rate and start speed. Start picks
 * a random value and pre-simulates 10 seconds of particles.
 */
using System;
using UnityEngine;


public class Weather : MonoBehaviour {
	
	float weather = 0;
	float refreshTime = 0;
	
	public float emissionRateMax = 40f;
	public float emissionRateMin = 0f;
	
	public float speedMax = -100f;
	public float speedMin = 0;
	
	
	void Start () {
		weather = UnityEngine.Random.value;
		UpdateWeather();
		particleSystem.Simulate(10, true, true);
		particleSystem.Play(true);
	}
	
	void Update() {
		refreshTime += Time.deltaTime;
		if(refreshTime >= 5f) {
			refreshTime = 0;
			UpdateWeather();
		}
	}
	
	void UpdateWeather() {
		weather = Mathf.Clamp01(weather + UnityEngine.Random.Range(-0.2f, 0.2f));
		
		float weatherF = 0;
		if(weather < 0.25f) {
			weatherF = 0;
		} else if(weather < 0.4f) {
			weatherF = 0.1f;
		} else if(weather < 0.65f) {
			weatherF = 0.3f;
		} else if(weather < 0.8f) {
			weatherF = 0.6f;
		} else {
			weatherF = 1;
		}
		// Example: weather 0.5 falls in level 0.3, so with the default fields emission is 12 and
		// start speed is -30.
		particleSystem.emissionRate = Mathf.Lerp(emissionRateMin, emissionRateMax, weatherF);
		particleSystem.startSpeed = Mathf.Lerp(speedMin, speedMax, weatherF);
	}
}
