/*
 * Closes the application as soon as its scene starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class TExitGame_Manger : MonoBehaviour {
  public TExitGame_Manger(){}

  void Start () {
    THelper.Exit();
  }

  void Update () {
  }

}
