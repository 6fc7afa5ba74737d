using UnityEngine;

public class CameraController : MonoBehaviour
{

    public WebCamTexture webCameTexture;
    public Quaternion baseRotation;
    // Use this for initialization
    void Start()
    {

         // The default WebCamTexture is shown on this renderer's material once Play starts.
         webCameTexture = new WebCamTexture();
        GetComponent<Renderer>().material.mainTexture = webCameTexture;
        webCameTexture.Play();
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Frees the webcam when this object or its scene goes away.
    void OnDestroy()
    {
        webCameTexture.Stop();
    }
}
