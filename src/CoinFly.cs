using UnityEngine;
using DG.Tweening;


/// <summary>
/// Moves a coin to the fixed point (1.65, 0.85) over 0.7 seconds as soon as it appears.
/// </summary>
public class CoinFly : MonoBehaviour
{
    
    // Use this for initialization
    void Start()
    {

        transform.DOMove(new Vector3(1.65f, 0.85f, 0), 0.7f);
        

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
