/*
 * Moves scenery or pipes by scroll_speed every physics step, not scaled by deltaTime, while the
 * game has begun and the player is not dead. It wraps them back once their z passes finish_offset
 * and places pipes at random on start and on each wrap.
 */
using UnityEngine;

public class scrollScript : MonoBehaviour {
  /* フォアの開始場所、終了場所、スクロール速度 */
  public float start_offset, finish_offset, scroll_speed;
  /* Pipeか否かのBool */
  public bool isPipe;
  /* Foreか否かのBool */
  public bool isFore;
  private float distance_offset;

  /* 3DかどうかのBool */
  public bool is3d;
  private  void pipe_move(){
    if (isPipe){
      if (!is3d){
      // The integer Random.Range returns 100–159, and /10 is integer division, so y is a whole
      // number from 10 to 15.
      transform.position = new Vector3(transform.position.x, UnityEngine.Random.Range(100, 160)/10, transform.position.z);
      }else{
        // x is (0..139 − 50)/10, truncated toward zero, so it ranges from −5 to 8. The values
        // −9..9 all map to 0, so 0 comes up most often.
        transform.position = new Vector3((UnityEngine.Random.Range(0, 140)-50)/10, UnityEngine.Random.Range(100, 160)/10, transform.position.z);
      }
    }
  }
	// Use this for initialization
	void Start () {

      // This is the size of the wrap jump. With start 0 and finish 30 it is 30, so z 30.4 returns
      // to 0.4 and the overshoot is kept.
      distance_offset = finish_offset - start_offset;




    pipe_move();

	}

	// Update is called once per frame
	void FixedUpdate () {
    /* 死んでなければ、ゲームスタートしていたら */
    if(!SaveManager.GetDeath() && SaveManager.Getbegin()){

      /* もしフォアなら */
      if (isFore){
        /* 右に流す */
        transform.Translate(Vector3.right * scroll_speed);
      }else{
        /* 手前に流す */
        transform.Translate(Vector3.forward * scroll_speed);
      }
      /* もし終了座標を超えたら */
      if( this.transform.position.z > finish_offset ){
        /* もしフォアなら */
        if (isFore){
          /* 左に戻す */
          transform.Translate(Vector3.left * distance_offset);
        }else{
          /* 奥に戻す */
          transform.Translate(Vector3.back * distance_offset);
        }
        /* pipeなら、ランダムに配置する */
        pipe_move();
      }
    }
	}
}
