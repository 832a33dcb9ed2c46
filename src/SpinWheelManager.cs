using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Prize wheel. A spin is free while freeSpins is above zero and costs 150 tokens otherwise. The
/// wheel turns to an angle taken from wheelValues.
/// </summary>
public class SpinWheelManager : MonoBehaviour { 

    public GameObject spinButton;
    public Text spinButtonText;
    public GameObject spinWheel;
    public float targetValue;
    public int freeSpins;

    [System.Serializable]
    public class WheelValue
    {

        [System.Serializable]
        public enum WheelRewardType
        {
            Fifty,
            HundredFifty,
            FourHundredFifty,
            Random
        }

        public float targetWheelAngle;
        public WheelRewardType wheelRewardType;
    }
    public WheelValue[] wheelValues;
    public TokenManager tokenManager;

	// Use this for initialization
    void OnEnable()
    {
        
        //Listen for tokens going up or down from our TokenManager...
        Messenger.AddListener("tokens updated", CheckSpinButton);
        //... we need to mark it as permanent because we many need it later or across levels...
        Messenger.MarkAsPermanent("tokens updated");

    }

    void OnDisable()
    {

        //Stop listening for tokens going up or down from our TokenManager...
        Messenger.RemoveListener("tokens updated", CheckSpinButton);
    }

    void Start()
    {

        tokenManager = GameObject.Find("TokenManager").GetComponent<TokenManager>();
        CheckSpinButton();
    }

    public void CheckSpinButton()
    {

        if (freeSpins > 0)
        {

            spinButtonText.text = "SPIN (FREE)";
            spinButton.GetComponent<Button>().interactable = true;
        }
        else
        {

            spinButtonText.text = "SPIN (150)";

            

            // The button is enabled only when the balance covers the 150 cost, so a paid spin
            // cannot start below it.
            if (tokenManager.totalTokenQuantity >= 150)
            {

                spinButton.GetComponent<Button>().interactable = true;
            }
            else
            {

                spinButton.GetComponent<Button>().interactable = false;
            }
        }
    }

   

	public void SpinDecideValue ()
	{
        
        // For a paid spin the cost is taken and saved before the wheel turns, so the charge is
        // already stored when the spin starts.
        if (freeSpins <= 0)
        {

            tokenManager.RemoveTokens(150);
            tokenManager.SaveTokens();
        }
        else
        {
            freeSpins--;
        }

        // Stays disabled for the 7 second spin; EndSpin re-checks it through CheckSpinButton.
        spinButton.GetComponent<Button>().interactable = false;

        // The int overload of Random.Range excludes its maximum, so the index is 0 to 6 and
        // wheelValues needs at least 7 entries.
        int randomChoice = Random.Range(0, 7);
        //Calling the Spin function as per our random value.
        SpinWheel(randomChoice);
	}

	public void SpinWheel (int _valueID) 
	{
        // Three full turns plus the slot angle plus an int jitter of -10 to 9. For example, a slot
        // at 90 gives 1160 to 1179 degrees.
        targetValue = 1080 + wheelValues[_valueID].targetWheelAngle + Random.Range(-10, 10);

        Debug.Log("ciljna ugao: " + targetValue + "||Soska: " + wheelValues[_valueID].targetWheelAngle + "x" + wheelValues[_valueID].wheelRewardType);

        // FastBeyond360 lets the rotation go past 360, so the extra turns are actually shown.
        spinWheel.transform.DORotate(new Vector3(0f, 0f, targetValue), 7f, RotateMode.FastBeyond360)
            .SetEase(Ease.OutQuad)
            .OnComplete(()=> 
            {
                PayReward(wheelValues[_valueID].wheelRewardType);
                EndSpin();
            });
        
        //      Spin the wheel to our target value!
	}

    public void EndSpin()
    {
        CheckSpinButton();
    }

    // Fifty pays 50, HundredFifty 150, FourHundredFifty 450 and Random one of the three.
    void PayReward(WheelValue.WheelRewardType rewardType)
    {
        int[] rewards = { 50, 150, 450 };
        int reward = rewardType == WheelValue.WheelRewardType.Random ? rewards[Random.Range(0, 3)] : rewards[(int)rewardType];
        tokenManager.AddTokens(reward);
        tokenManager.SaveTokens();
    }

}
