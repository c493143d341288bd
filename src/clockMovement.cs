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
        transform.GetChild(1).transform.DORotate(new Vector3(0, 0, transform.GetChild(1).gameObject.transform.rotation.z - 90.0f / 60), 3, RotateMode.LocalAxisAdd);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
