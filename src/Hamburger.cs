/*
 * Slides a side menu horizontally between x 0 and 400. Enabling it starts a slide outward,
 * deactivate reverses it, and reaching 0 hides the object. It also toggles a screen's visibility
 * and opens URLs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hamburger : MonoBehaviour
{
    public GameObject hamburgerrScreen;
    public Button hamburgerButton;

    private int currentSpeed;
    public int absSpeed;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Example: absSpeed 800 at 60 fps moves about 13 units per frame, so it reaches the 400
        // stop in half a second.
        float pos = transform.localPosition.x + currentSpeed * Time.deltaTime;

        if (pos > 400f)
        {
            pos = 400f;
            currentSpeed = 0;
        }

        if (pos < 0f)
        {
            pos = 0f;
            gameObject.SetActive(false);
        }

        transform.localPosition = new Vector3(pos, transform.localPosition.y, 0f);
    }

    private void OnEnable()
    {
        Debug.Log("active");
        currentSpeed = absSpeed;
    }

    public void deactivate()
    {
        currentSpeed = -absSpeed;
    }

    public void manageHamburgerScreen()
    {
        if (!hamburgerrScreen.activeSelf)
        {
            hamburgerrScreen.SetActive(true);
            hamburgerrScreen.transform.SetAsLastSibling();
            // The button is moved last, after the screen, so it draws above it.
            hamburgerButton.transform.SetAsLastSibling();
        }
        else
        {
            deactivate();
        }
    }

    public void openURL(string URL)
    {
        Application.OpenURL(URL);
    }

    public void reset()
    {
        transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);
    }
}
