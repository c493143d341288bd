using UnityEngine;
using DG.Tweening;

public class clockMovement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void clockIncrement()
    {
        transform.GetChild(1).DORotate(new Vector3(0, 0, transform.GetChild(1).rotation.eulerAngles.z - 90.0f / 60), 3, RotateMode.Fast);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
