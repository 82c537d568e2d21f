using UnityEngine;

// tell UIListener to do something if user press escape key (Windows, Android)
// on Android, if we back-ed from a screen, need to close the screen
// if there's no screen to close, then ask user to quit.
public class QuitListener : MonoBehaviour
{
    private void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the maintenance or new-version screens are up, so they
            // cannot be dismissed.
            if(UIListener.Instance.underMaintenanceScreen.activeInHierarchy 
                || UIListener.Instance.newVersionScreen.activeInHierarchy)
            {
                return;
            }

            if(UIListener.Instance.quitConfirmationScreen.activeInHierarchy)
            {
                UIListener.Instance.quitConfirmationScreen.SetActive(false);
            }
            // if already exists some screen, close it
            else if (UIListener.Instance.CanCloseScreen())
            {
                UIListener.Instance.OnCloseScreen();
            }
            // main game
            else if (UIListener.Instance.bottomClaimGO.activeInHierarchy)
            {
                UIListener.Instance.OnCloseScreen();
            }
            else if(!UIListener.Instance.quitConfirmationScreen.activeInHierarchy)
            {
                UIListener.Instance.quitConfirmationScreen.SetActive(true);
            }
        }
    }
}
