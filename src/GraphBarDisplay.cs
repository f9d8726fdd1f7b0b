/*
 * Scales a bar along local x to a fraction of a maximum and sets its local x position to half that
 * fraction.
 */
using UnityEngine;

public class GraphBarDisplay : MonoBehaviour {

				public float CurrentBarValue;
				public float MaxBarValue = 100;
				
				public void UpdateGraphBar() {
						UpdateGraphBar(CurrentBarValue,MaxBarValue);
						}
				public void UpdateGraphBar(float current, float max) {
						float barSize = 0f;
						// Values at or below zero give an empty bar and values at or above max
						// give a full one. For example, current 25 with max 100 gives 0.25.
						if(current < max && current > 0f) {
								barSize = current/max;
								} else if(current >= max) {
										barSize = 1f;
										}
						UpdateGraphBar(barSize);
						}

				/// <summary>
				/// This overload takes the fraction directly and does not clamp it.
				/// </summary>
				public void UpdateGraphBar(float percentage) {
						float barValue = 1f * percentage;
						Vector3 localScale = transform.localScale;
						localScale.x = barValue;
						transform.localScale = localScale;

						Vector3 localPosition = transform.localPosition;
						localPosition.x = (barValue*.5f);
						transform.localPosition = localPosition;
						}
				}
