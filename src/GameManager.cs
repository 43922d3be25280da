/*
 * Runs the screen flow as a loop. The main menu leads to the tutorial, then to gameplay. A win
 * goes to the credits; a loss goes to game over and then the credits, which return to the main
 * menu. ChangeState subscribes to a screen's completion event, then shows and initializes it.
 * OnViewCompleted and OnStateFinalized unsubscribe before moving on, so a screen never holds two
 * handlers when shown again.
 */
using MEC;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    //UI
    public MainMenuView mainMenu;
    public TutorialView tutorial;
    public HUDView hud;
    public GameOverView gameOver;
    public CreditsView credits;
    
    //GamePlay
    public GameplayState gameplayState;
    public PlayerController playerController;

    void Start()
    {
        // Input stays off through the menu and tutorial; only the Gameplay case below frees it.
        playerController.currentAction = PlayerActions.Blocked;

        ChangeState(GameStates.Main);
    }

    private void ChangeState(GameStates state)
    {
        switch (state)
        {
            case GameStates.Main:
                MusicManager.Instance.PlayClip("MainMenu", true);
                mainMenu.ViewCompleted += OnViewCompleted;
                mainMenu.ShowView();
                mainMenu.Initialize();
                break;

            case GameStates.Instructions:
                tutorial.ViewCompleted += OnViewCompleted;
                tutorial.ShowView();
                tutorial.Initialize();
                break;

            case GameStates.Gameplay:
                MusicManager.Instance.PlayClip("Gameplay", true);
                hud.ShowView();
                hud.Initialize();
                // The handler is subscribed before EnterState, so a state that finishes inside
                // EnterState still reaches OnStateFinalized.
                gameplayState.StateFinalized += OnStateFinalized;
                gameplayState.EnterState();
                playerController.currentAction = PlayerActions.None;

                break;

            case GameStates.GameOver:
                gameOver.ViewCompleted += OnViewCompleted;
                gameOver.ShowView();
                gameOver.Initialize();
                break;
            
            case GameStates.Credits:
                credits.ViewCompleted += OnViewCompleted;
                credits.ShowView();
                credits.Initialize();
                break;
        }
    }

    private void OnStateFinalized(GameStates state)
    {
        switch (state)
        {
            case GameStates.Gameplay:
                gameplayState.StateFinalized -= OnStateFinalized;
                
                // Constants.isPlayerWin is read at the moment gameplay ends; a win skips the game
                // over screen.
                if (Constants.isPlayerWin)
                {
                    ChangeState(GameStates.Credits);
                }
                else
                {
                    ChangeState(GameStates.GameOver);
                }

                break;
        }
    }

    private void OnViewCompleted(UIStates state)
    {
        Debug.Log("ViewCompleted: " + state.ToString());

        switch (state)
        {
            case UIStates.Main:
                mainMenu.ViewCompleted -= OnViewCompleted;
                ChangeState(GameStates.Instructions);
                break;
            
            case UIStates.Tutorial:
                tutorial.ViewCompleted -= OnViewCompleted;
                ChangeState(GameStates.Gameplay);
                break;
            
            // Game over always leads to the credits, and the credits always lead back to the main
            // menu.
            case UIStates.GameOver:
                gameOver.ViewCompleted -= OnViewCompleted;
                ChangeState(GameStates.Credits);
                break;
            
            case UIStates.Credits:
                credits.ViewCompleted -= OnViewCompleted;
                ChangeState(GameStates.Main);
                break;
        }
    }
}
