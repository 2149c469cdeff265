/*
 * A wave is a chain of points linked left and right, each moving outward in a straight line,
 * losing one life per physics step and being destroyed below zero. createWave builds the chain
 * from a Resources prefab and, for audible waves, raises waveFired; the point with no right
 * neighbour draws the chain's line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Wave : MonoBehaviour
{
    public class WaveEventArgs : EventArgs
    {
        public Vector3 pos { get; set; }
        public float strength { get; set; }
    }

    /// <summary>
    /// right is the point created before this one and left the one after; the first point created
    /// has no right.
    /// </summary>
    public Wave right;
    public Wave left;
    public bool doesHit = true;
    public Vector2 direction;
    public float life;

    public static event EventHandler<WaveEventArgs> waveFired;

    void Update()
    {
        LineRenderer r = gameObject.GetComponent<LineRenderer>();
        if (right == null)
        {
            List<Vector3> positions = new List<Vector3>();
            for (Wave waveTravel = this; waveTravel != null; waveTravel = waveTravel.left)
            {
                positions.Add(waveTravel.transform.position);
            }
            r.enabled = true;
            r.numPositions = positions.Count;
            r.SetPositions(positions.ToArray());
            // Width and alpha both equal life / 50, so a 50-life wave starts fully opaque and
            // thins as it decays.
            r.startWidth = life / 50;
            r.endWidth = life / 50;
            r.startColor = new Color(1, 1, 1, life/50);
            r.endColor = new Color(1, 1, 1, life / 50);
        }
        else
        {
            r.enabled = false;
        }

        gameObject.GetComponent<CircleCollider2D>().radius = life / 100;
    }

    void FixedUpdate()
    {
        // Moves 0.1 units per physics step along the direction set by createWave.
        transform.Translate(new Vector3(direction.x, direction.y, 0));

        life -= 1;
        if (life < 0)
        {
            Destroy(gameObject);
        }

    }

    public static void createWave(Vector2 position, Vector2 centerDirection, float angle, int points, float lifetime, bool hits = true, bool makesSound = true)
    {

        // E.g. angle 270 with 15 points gives 18 degrees each, at offsets from -126 to +126 around
        // centerDirection.
        float inc = angle / points;

        Wave last = null;
        GameObject wavePrefab = (GameObject)Resources.Load("wave", typeof(GameObject));

        for (int i = 0; i < points; i++)
        {
            GameObject go = (GameObject)Instantiate(wavePrefab, position, Quaternion.identity);
            go.transform.position = position;

            Wave wave = go.GetComponent<Wave>();
            wave.right = last;
            if (last != null)
                last.left = wave;
            wave.direction = (Quaternion.AngleAxis(-(angle / 2) + (i + 0.5f) * inc, Vector3.forward) * centerDirection).normalized * 0.1f;
            wave.life = lifetime;
            last = wave;

            wave.doesHit = hits;
        }

        if (waveFired != null)
        {
            if (makesSound)
            {
                // Listeners receive the spawn position and the lifetime as strength.
                waveFired(null, new WaveEventArgs { pos = position, strength = lifetime });
            }
        }
    }

}
