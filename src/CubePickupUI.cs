/*
 * Shows the saved cube balance in a label that counts toward the stored value instead of jumping
 * to it. Each frame, Update reads BlockCurrency.Balance, AnimateTextValue moves the shown number
 * with growing speed, and UpdateTextSize scales the panel up while counting up and down while
 * counting down. The label turns green or red and plays one earning or spending sound per count.
 * It returns to its original color when the target is reached.
 */
using UnityEngine;
using UnityEngine.UI;


public class CubePickupUI : MonoBehaviour
{
	public Text label;
	public RectTransform panel;

	public AudioClip EarningSound;
	public AudioClip SpendingSound;
	private bool playingSound;

	public Vector2 labelScale
	{
		get
		{
			return panel.transform.localScale;
		}
		set
		{
			panel.transform.localScale = value;
		}
	}

	public float minScale = 1;
	public float maxScale = 3;

	[Header("Animation")]
	public float Acceleration = 50;
	public float scaleSpeed = 2.5f;

	private float currentBalance;

	public float textNormalScale = 1;
	public float textLargeScale = 2;
	public float textSmallScale = 0.5f;
	
	private float velocity;
	private float direction;
	private float targetBalance;
	private float textCurrentScale;

	public Color32 EarningColor = Color.green;
	public Color32 SpendingColor = Color.red;
	private Color32 regularColor;

	private void OnEnable()
	{
		currentBalance = BlockCurrency.Balance;
	}

	private void Start()
	{
		regularColor = label.color;
		SetLabel(currentBalance);
		// The inspector value of textNormalScale is replaced by the panel's current x scale.
		textNormalScale = textCurrentScale = labelScale.x;
    }

	public void SetLabel(float value)
	{
		label.text = "x " + ((int)value).ToString();
	}

	private void Update()
	{
		targetBalance = BlockCurrency.Balance;

		AnimateTextValue();
		UpdateTextSize();
	}

	private void AnimateTextValue()
	{
		if (currentBalance != targetBalance)
		{
			direction = Mathf.Sign(targetBalance - currentBalance);
			// Speed grows by Acceleration per second. For example, counting from 10 to 20 with
			// Acceleration 50 and a 0.02 second frame gives a velocity of 1 and a shown value of
			// 10.02 on the first frame.
			velocity += direction * Acceleration * Time.deltaTime;
			currentBalance += velocity * Time.deltaTime;
			
			// A sign change means this step passed the target, so the value snaps to it and the
			// animation state resets.
			if (Mathf.Sign(targetBalance - currentBalance) != direction)
			{
				currentBalance = targetBalance;
				velocity = 0;
				label.color = regularColor;
				playingSound = false;
			}
			else
			{
				AudioClip currentAudioClip = null;
				if (direction == 1)
				{
					label.color = EarningColor;
					currentAudioClip = EarningSound;
				}
				else
				{
					label.color = SpendingColor;
					currentAudioClip = SpendingSound;
				}

				// playingSound limits each count to one sound and is cleared only when the target
				// is reached.
				if (currentAudioClip != null && gameObject.GetComponent<AudioSource>() != null && !playingSound)
				{
					gameObject.GetComponent<AudioSource>().PlayOneShot(currentAudioClip);
					playingSound = true;
				}
			}
			
			SetLabel(currentBalance);
			
		}
	}

	private void UpdateTextSize()
	{
		float targetScale = textNormalScale;

		if (targetBalance > currentBalance)
		{
			targetScale = textLargeScale;
		}
		else if (targetBalance < currentBalance)
		{
			targetScale = textSmallScale;
		}
        

        // The scale moves at most scaleSpeed per second toward its target, and the panel is
        // written only when the scale has changed.
        float newScale = Mathf.MoveTowards(textCurrentScale, targetScale, Time.deltaTime * scaleSpeed);

		if (newScale != textCurrentScale)
		{
			textCurrentScale = newScale;
			labelScale = Vector2.one * newScale;
		}
	}
}
