/*
 * Runs a collectible shard. It spins, is collected when the hero comes within 2 units on the
 * ground plane, and despawns after lifeTime seconds. Every spawnShardEvery seconds it sends a
 * trail object from above the hero toward itself, and it tracks only the latest trail to destroy
 * on collection or despawn. A coroutine waits until blinkStartTime seconds remain, then blinks the
 * renderer in quickening bursts.
 */
using UnityEngine;
using System.Collections;

public class Shard : MonoBehaviour
{

    float blinkStartTime = 5f;
    float blinkDuration = 0.1f;

    public float lifeTime;
    float rotationSpeed = 180;
    float timeAlive, tForTrail;
    float _collectDistance = 2;
    ShardTrailRenderer lastSpawn;
    public ShardTrailRenderer shardTrailRenderer;
    public float spawnShardEvery;
    public EventorSchedule eventShardSpawned;
    public EventorSchedule eventShardCollected;
    public EventorSchedule eventShardCollectedAbdu;
    public Renderer shard;

    // Use this for initialization
    void Start()
    {
        // Starting the trail timer at the interval makes the first trail spawn on the first frame.
        tForTrail = spawnShardEvery;
        EventorSchedule e = Instantiate(eventShardSpawned, transform.position, eventShardSpawned.transform.rotation) as EventorSchedule;
        Destroy(e.gameObject, 5f);
        StartCoroutine(UpdateRoutine());
    }

    // Update is called once per frame
    void Update()
    {

        transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
        Vector3 a = LevelManager.abdu.transform.position;
        // Heights are zeroed so only horizontal distance counts, and a hero above or below still
        // collects.
        a.y = 0;
        Vector3 b = transform.position;
        b.y = 0;
        if (Vector3.Distance(a, b) < _collectDistance)
        {
            LevelManager.abdu.CollectShard();
            // Only the newest trail is kept in lastSpawn, so earlier trails are not destroyed
            // here.
            if (lastSpawn)
            {
                Destroy(lastSpawn.gameObject);
            }
            EventorSchedule e = Instantiate(eventShardCollected, transform.position, eventShardCollected.transform.rotation) as EventorSchedule;
            EventorSchedule c = Instantiate(eventShardCollectedAbdu, LevelManager.abdu.transform.position, Quaternion.identity) as EventorSchedule;
            // The hero-side effect is parented to the hero so it moves with them.
            c.transform.parent = LevelManager.abdu.transform;
            Destroy(e.gameObject, 5f);
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // this frame.
            Destroy(gameObject);
        }
        timeAlive += Time.deltaTime;
        tForTrail += Time.deltaTime;
        if (timeAlive > lifeTime)
        {
            if (lastSpawn)
            {
                Destroy(lastSpawn.gameObject);
            }
            Destroy(gameObject);
        }
        if (tForTrail > spawnShardEvery)
        {
            tForTrail = 0f;
            // The trail starts 0.75 units above the hero and is given the shard's current position
            // as its destination.
            ShardTrailRenderer c = Instantiate(shardTrailRenderer, LevelManager.abdu.transform.position + Vector3.up * 0.75f, shardTrailRenderer.transform.rotation) as ShardTrailRenderer;
            lastSpawn = c;
            c.SetDestination(transform.position);
        }
    }

    void Blink()
    {
        StartCoroutine(BlinkRoutine());
    }

    IEnumerator BlinkRoutine()
    {
        // Each blink hides the shard for 0.1 s, shorter than the shortest 0.125 s gap, so blinks
        // never overlap.
        shard.enabled = false;
        yield return new WaitForSeconds(blinkDuration);
        shard.enabled = true;
    }

    IEnumerator UpdateRoutine()
    {
        // Waits until blinkStartTime (5 s) of life remains. With a lifeTime of 12, blinking starts
        // at 7 s.
        while (timeAlive < lifeTime - blinkStartTime)
        {
            yield return null;
        }

        // The bursts are 4 blinks at 0.5 s, 8 at 0.25 s and 8 at 0.125 s, which adds up to 2 + 2 +
        // 1 = 5 s. This matches blinkStartTime, so the last burst ends as lifeTime runs out.
        for (int i = 0; i < 4; i++)
        {
            Blink();
            yield return new WaitForSeconds(0.5f);
        }

        for (int i = 0; i < 8; i++)
        {
            Blink();
            yield return new WaitForSeconds(0.25f);
        }

        for (int i = 0; i < 8; i++)
        {
            Blink();
            yield return new WaitForSeconds(0.125f);
        }
    }
}
