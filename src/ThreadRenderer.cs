using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class ThreadRenderer : MonoBehaviour
{
    public Transform[] arrayOfThreadPoints;

    private LineRenderer myLineRenderer;

    private void Awake()
    {
        myLineRenderer = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        myLineRenderer.positionCount = arrayOfThreadPoints.Length;

        for (int i = 0; i < arrayOfThreadPoints.Length; i++)
        {
            myLineRenderer.SetPosition(i, arrayOfThreadPoints[i].position);
        }
    }
}
