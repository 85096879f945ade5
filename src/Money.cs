/*
 * Keeps the player's coin total. Start loads it from an encrypted ES2 save file, and AddMoney and
 * DeductMoney change it and refresh the label. SaveMoney writes it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Money : MonoBehaviour {

	public int money;
	public Text TotalMoneyText;
    public int TotalMoney;
    
	// Use this for initialization
	void Start () {
		TotalMoney=ES2.Load<int>("coinsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
	}
    public void AddMoney(int amount)
    {
        TotalMoney = TotalMoney + amount;
		TotalMoneyText.text = TotalMoney.ToString ();
    }
    public void DeductMoney(int amount)
    {
        TotalMoney = TotalMoney - amount;
		TotalMoneyText.text = TotalMoney.ToString ();
        }
	/// <summary>
	/// Reads the amount from the tagged money label's text rather than from TotalMoney; text that
	/// fails to parse yields 0.
	/// </summary>
	public int CurrentMoney()
	{
		int number = 0;
        int.TryParse(GameObject.FindWithTag("MoneyText").GetComponent<Text>().text, out number);
        return number;
	}
    public void SaveMoney()
    {
        ES2.Save(TotalMoney, "coinsdata.es?encrypt=true&password=YOUR_SAVE_PASSWORD");
    }
}
