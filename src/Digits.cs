/*
 * Shows an int as a row of textured quads, with digits[0] holding the ones place and the last quad
 * the most significant place. ConvertNumberToTexture blanks or zero-fills unused leading quads,
 * writes the rest by dividing by powers of ten, and slides the object left so the shown digits
 * stay right-aligned or centred. Awake caches the count, spacing and start position that every
 * call relies on.
 */
using UnityEngine;

public class Digits : MonoBehaviour
{
	/// <summary>
	/// Digital number quad
	/// </summary>
	public Transform[] digits;
	/// <summary>
	/// Number textures
	/// </summary>
	public Texture[] textures;
	/// <summary>
	/// Right or Center aligned quad
	/// </summary>
	public Alignment alignment = Alignment.JustifiedRight; 
	/// <summary>
	/// Show zeros at left?
	/// </summary>
	public bool isLeftZerosOn;

	public bool isPlayAnimation;
	
	private int numberOfDigits;
	private float shift;
	private float centerPos;
	private Vector3 initialPos;
	private int myNumber;
	private bool _isAwaken;
	private Vector3 _myScale = Vector3.one;
	
	void Awake()
	{
		numberOfDigits = digits.Length;
		_myScale = transform.localScale;

		if(digits.Length > 1)
		{
			// Spacing is the world x distance between the first two quads; with a single quad it
			// stays 0, so no shift is applied.
			shift = Mathf.Abs( digits[0].transform.position.x - digits[1].transform.position.x);
			centerPos = Mathf.Abs( digits[0].transform.position.x - digits[1].transform.position.x) / 2.0f;
		}

		initialPos = transform.localPosition;
		_isAwaken = true;
	}

	void OnDisable()
	{
		if(isPlayAnimation)
		{
			transform.localScale = _myScale;
		}
	}

	/// <summary>
	/// Convert number to textures and display at provided quads
	/// </summary>
	/// <param name="number">
	/// Actual number.
	/// </param>
	public void ConvertNumberToTexture(int number)
	{
		// The first call after Awake records the number without treating it as a change, so the
		// animation plays only on later changes.
		if(_isAwaken)
		{
			myNumber = number;
			_isAwaken = false;
		}

		if(number >= Mathf.Pow(10,numberOfDigits))
		{
			Debug.LogWarning("Error: Need more quads to render required number!");
			return;
		}

		if(myNumber != number)
		{
			if(GetComponent<Animation>() && isPlayAnimation)
			{
				if(!GetComponent<Animation>().isPlaying)
				{
					GetComponent<Animation>().Play();
					
					for (int i = 0; i < digits.Length; i++)
					{
						if(digits[i].transform.GetComponent<Animation>())
						{
							digits[i].transform.GetComponent<Animation>().Play();
						}
					}
				}
			}
		}

		myNumber = number;
		
		int k = numberOfDigits - 1;
		float remainder = number;

		if(digits.Length > 1)
		{
			// Counts the leading places the number does not reach: with 3 quads and 7, both 7 <
			// 100 and 7 < 10 hold, so digits[2] and digits[1] get textures[10] (or textures[0]
			// with left zeros) and k ends at 0.
			for (int i = 0; i < numberOfDigits - 1; i++)
			{
				if(number < Mathf.Pow(10,numberOfDigits - 1 - i))
				{
					if(!isLeftZerosOn)
					{
						digits[k].renderer.material.mainTexture = textures[10];
					}
					else
					{
						digits[k].renderer.material.mainTexture = textures[0];
					}
					
					k--;
				}
			}
		}

		// Resetting first keeps shifts from piling up across calls; in the 7 case x moves left by
		// 2 * shift, or by 2 * half the spacing when centred.
		transform.localPosition = initialPos;

		if(k != numberOfDigits - 1 && !isLeftZerosOn)
		{
			if(alignment == Alignment.JustifiedRight)
			{
				Vector3 prevPos = transform.position;
				prevPos.x -= shift * (numberOfDigits - 1 - k);
				transform.position = prevPos;
			}

			if(alignment == Alignment.Center)
			{
				Vector3 prevPos = transform.position;
				prevPos.x -= centerPos * (numberOfDigits - 1 - k);
				transform.position = prevPos;
			}
		}
		
		for (int i = k; i >= 0; i--)
		{
			float div = remainder / Mathf.Pow(10,i);
			int texNum = (int) div;

			digits[i].renderer.material.mainTexture = textures[texNum];
			
			if(i != 0)
			{
				remainder -= (int) div * Mathf.Pow(10,i);
			}
		}
	}
}
