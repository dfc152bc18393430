/*
 * Places the camera at the UI object's x and y at z -10 and sets the orthographic half-height to
 * that y, so a canvas centred at y 540 fills 1080 units.
 */
using UnityEngine;

public class SetCamera : MonoBehaviour {


    public GameObject UI;           //Canvasオブジェクトを入れて値を取得

    private Camera _camera;            //カメラ


	// Use this for initialization
	void Start () {
        _camera = gameObject.GetComponent<Camera>();

        //正しい位置にカメラを持ってくる
        gameObject.transform.localPosition = new Vector3(UI.transform.localPosition.x, UI.transform.localPosition.y, -10);
        _camera.orthographicSize = UI.transform.localPosition.y;
    }
    
}
