using UnityEngine;

public class cube_script : MonoBehaviour
{

    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // The push follows the forward axis while the next line keeps turning it, so the cube
        // drifts along a curve.
        rb.AddForce(transform.forward * 10);
        transform.Rotate(0.1f, 0.1f, 0.1f);
    }
}
