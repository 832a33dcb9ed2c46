using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the coin balance in memory and in PlayerPrefs under "ffl_tokens". Changes reach
/// PlayerPrefs only through SaveTokens.
/// </summary>
public class TokenManager : MonoBehaviour 
{

    public int totalTokenQuantity;
    public int currentTokenQuantity;
    public GameObject tokentNumbersText;

	// Use this for initialization
	void OnEnable () 
	{
		//Listen for tokens going up...
        Messenger.AddListener<int>("add tokens", AddTokens);
		
		//... we need to mark it as permanent because we many need it later or across levels...
		Messenger.MarkAsPermanent("add tokens");
		
		//Listen for tokens going down...
		Messenger.AddListener<int>("remove tokens", RemoveTokens);
		
		//... we need to mark it as permanent because we many need it later or across levels...
		Messenger.MarkAsPermanent("remove tokens");
		
		//Listen for requests to save tokens...
		Messenger.AddListener("save tokens", SaveTokens);
		
		//... we need to mark it as permanent because we many need it later or across levels...
		Messenger.MarkAsPermanent("save tokens");
		
		//Listen for requests to load tokens...
		Messenger.AddListener("load tokens", LoadTokens);
		
		//... we need to mark it as permanent because we many need it later or across levels...
		Messenger.MarkAsPermanent("load tokens");

        //Listen for tokens being updated...
        Messenger.AddListener("tokens updated", TokensUpdated);

        //... we need to mark it as permanent because we many need it later or across levels...
        Messenger.MarkAsPermanent("tokens updated");

    }
	
	void OnDisable () 
	{
		//Make sure to remove any listeners here!!!
        Messenger.RemoveListener<int>("add tokens", AddTokens);
		Messenger.RemoveListener<int>("remove tokens", RemoveTokens);
		Messenger.RemoveListener("save tokens", SaveTokens);
		Messenger.RemoveListener("load tokens", LoadTokens);
        Messenger.RemoveListener("tokens updated", TokensUpdated);

    }
	
	void Awake () 
	{
        // Loaded in Awake so the balance is set before other components read it in Start. A
        // missing key loads 0 until InitializeTokens seeds it.
        LoadTokens();

        if (GameObject.Find("number_coins") != null)
        {
            tokentNumbersText = GameObject.Find("number_coins");
        }
    }
	
	void Start () 
	{
		InitializeTokens();
	}

    public void TokensUpdated()
    {

        Debug.Log("Tokens Updated");
    }

	void Update () 
	{
        if (tokentNumbersText != null)
        {

            // The label is rewritten every frame, so it follows the balance without listening for
            // updates.
            tokentNumbersText.GetComponent<Text>().text = totalTokenQuantity.ToString();
        }
    }

	public void InitializeTokens () 
	{
        //First check if we have tokens...
        if (!PlayerPrefs.HasKey("ffl_tokens"))
        {

            // A new player starts with 1000 tokens. An existing key, even one holding 0, is never
            // reset.
            PlayerPrefs.SetInt("ffl_tokens", 1000);
        }
        //And let's just grab everything we have saved
        LoadTokens();

        Messenger.Broadcast("tokens updated");
    }

    /// <summary>
    /// Not saved here, so the added amount stays in memory only until something calls SaveTokens.
    /// </summary>
    public void AddTokens(int _quantity)
    {
        //The _quantity will be added to our total
        totalTokenQuantity += _quantity;

        // The revive button is refreshed only while the revive dialog exists in the scene.
        if(GameObject.Find("dialog_revive") != null)
        {

            Messenger.Broadcast("refresh revive button");
        }

        //We broadcast this so everyone listening knows our tokens changed...
        Messenger.Broadcast("tokens updated");
    }

	/// <summary>
	/// Clamps at zero. Unlike AddTokens it neither broadcasts "tokens updated" nor saves, so
	/// callers such as the spin wheel save it themselves.
	/// </summary>
	public void RemoveTokens (int _quantity)
	{
        totalTokenQuantity -= _quantity;

        if (totalTokenQuantity < 0)
        {
            totalTokenQuantity = 0;
        }
    }
	
	public void SaveTokens () 
	{
        PlayerPrefs.SetInt("ffl_tokens", totalTokenQuantity);

        Debug.Log("Snimio tokene");
    }

	public void LoadTokens () 
	{
        totalTokenQuantity = PlayerPrefs.GetInt("ffl_tokens");
    }


}
