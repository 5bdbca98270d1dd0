/*
 * Throws pooled cakes at a fixed interval. While spawningCakes is true, Update counts timer down.
 * Once it is below zero, the first idle cake of five is activated at pos and pushed with a force
 * and a spin.
 */
using UnityEngine;

public class CakeSpawner : MonoBehaviour {
    public GameObject cakePrefab;
    private GameObject[] cakes;
    public float timer;
    public float cakeSpawnTime = 3f;
    public bool spawningCakes;
    private Vector3 pos;
    private Vector2 force;
    private Game game;
    
    private void Start() {
        game = GameObject.FindGameObjectWithTag("GameManager").GetComponent<Game>();
        cakes = new GameObject[5];
        for (int i = 0; i < cakes.Length; i++) {
            cakes[i] = Instantiate(cakePrefab) as GameObject;
            cakes[i].SetActive(false);
        }
        force = new Vector2(-200, 200);
        // The height is picked only once, so every cake launches from the same point.
        pos = new Vector3(9.34f, Random.Range(-2.5f, 0.8f));
        timer = cakeSpawnTime;
        spawningCakes = true;
    }
    
    private void Update() {
        if (spawningCakes) {
            CheckTimer();
        }
    }
    
    private void CheckTimer() {
        // The throw comes on the first frame after timer drops below zero, so each interval runs
        // slightly over cakeSpawnTime.
        if (timer < 0) {
            ThrowCake(); 
            timer = cakeSpawnTime;
        } else {
            timer -= Time.deltaTime;
        }
    }
    
    private void ThrowCake() {
        // When all five cakes are active nothing is thrown, but the timer still resets.
        for (int i = 0; i < cakes.Length; i++) {
            if (!cakes[i].activeSelf) {
                // Integer Random.Range excludes its upper bound, giving 100 to 499; x stays -200,
                // so the cakes fly left.
                force.y = Random.Range(100, 500);
                cakes[i].transform.position = pos;
                cakes[i].SetActive(true);
                cakes[i].rigidbody2D.AddForce(force);
                cakes[i].rigidbody2D.AddTorque(100f);
                break;
            }
        }
    }
}
