/*
 * Spawns a burst of physics crumbs around its position, shrinks the whole group and destroys
 * itself after destroyDelay. Awake creates the crumbs and assigns their sprites. Start then gives
 * each crumb a random upward impulse and a gravity multiplier, and schedules the destruction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Crumbs : MonoBehaviour
{
    [SerializeField] int crumbAmount;
    [SerializeField] float crumbSpawnRange;

    [SerializeField] float minForceUp, maxForceUp;
    [SerializeField] float minGravityMultiplier, maxGravityMultiplier;

    [SerializeField] private Sprite[] crumbSprites;

    List<GameObject> crumbObjects = new List<GameObject>();

    [SerializeField] float scaleLerpSpeed, destroyDelay;

    [SerializeField] private Material grayFilterMaterial;

    void Awake()
    {
        CreateCrumbObjects(crumbAmount);
        SetCrumbSprites();
    }

    void Start()
    {
        SetCrumbForces();

        // Invoke looks the method up by name, so renaming DestroyCrumbs without updating this
        // string stops the cleanup.
        Invoke("DestroyCrumbs", destroyDelay);
    }

    void Update()
    {
        // The parent scale eases toward 0.01 rather than 0, shrinking every child crumb with it.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.01f, 0.01f, 0.01f), Time.deltaTime * scaleLerpSpeed);
    }

    void CreateCrumbObjects(int amount)
    {
        for(int i = 0; i < amount; i++)
        {
            GameObject crumb = new GameObject("Crumb" + i);
            crumb.transform.parent = this.transform;
            // RandomPosition is called twice, so x and y come from separate draws; its z is
            // ignored and depth is set to 0.
            crumb.transform.position = new Vector3(transform.position.x + RandomPosition().x, transform.position.y + RandomPosition().y, 0);
            crumb.transform.Rotate(0, 0, Random.Range(0, 360));

            crumb.AddComponent<Rigidbody2D>();
            crumb.AddComponent<SpriteRenderer>();

            crumbObjects.Add(crumb);
        }
    }

    private void SetCrumbSprites()
    {
        foreach (GameObject crumb in crumbObjects)
        {
            SpriteRenderer spriteRenderer = crumb.GetComponent<SpriteRenderer>();

            spriteRenderer.sprite = crumbSprites[Random.Range(0, crumbSprites.Length)];
            spriteRenderer.material = grayFilterMaterial;
            spriteRenderer.sortingOrder = 5;
        }
    }

    void SetCrumbForces()
    {
        foreach (GameObject crumb in crumbObjects)
        {
            Rigidbody2D rb = crumb.GetComponent<Rigidbody2D>();
            // This multiplies the body's starting gravity scale, so each crumb falls at its own
            // rate.
            rb.gravityScale *= Random.Range(minGravityMultiplier, maxGravityMultiplier);
            rb.AddForce(Vector2.up * Random.Range(minForceUp, maxForceUp), ForceMode2D.Impulse);
        }
    }

    Vector3 RandomPosition()
    {
        return new Vector3(Random.Range(-crumbSpawnRange, crumbSpawnRange), Random.Range(-crumbSpawnRange, crumbSpawnRange), Random.Range(-crumbSpawnRange, crumbSpawnRange));
    }

    private void DestroyCrumbs()
    {
        Destroy(gameObject);
    }
}
