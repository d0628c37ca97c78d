/*
 * Difficulty settings that grow linearly with score: increaseDifficulty recomputes speed,
 * fixed-object count, thrown-object count and throw force, and enables rotation and sideways
 * movement once the score passes 500 and 1000. Values start at their minimums; each MAX constant
 * is the amount added at score 10000 on top of the minimum, and nothing caps the results.
 */
using UnityEngine;

public class Game
{
    public const float MIN_SPEED = 20f;
    public const int MIN_NB_THROWING_OBJECTS = 0;
    public const float MIN_THROWING_FORCE = 7f;
    public const int MIN_NB_FIXE_OBJECTS = 10;
    public const float MIN_OBJECTS_BOUNCE = .5f;

    public const float MAX_SPEED = 80f;
    public const int MAX_NB_THROWING_OBJECTS = 10;
    public const float MAX_THROWING_FORCE = 20f;
    public const int MAX_NB_FIXE_OBJECTS = 20;
    public const float MAX_OBJECTS_BOUNCE = 1f;

    public const float MAX_SCORE = 10000f;
    public const float MAX_SCORE_ROTATE = 500f;
    public const float MAX_SCORE_MOVE = 1000f;

    private float _speed;
    private int _nbThrowingObjects;
    private float _throwingForce;
    private int _nbFixeObjects;
    private float _objectsBounce;
    private bool _canRotate;
    private bool _canMove;

    public Game()
    {
        _speed = MIN_SPEED;
        _nbThrowingObjects = MIN_NB_THROWING_OBJECTS;
        _throwingForce = MIN_THROWING_FORCE;
        _objectsBounce = MIN_OBJECTS_BOUNCE;
        _nbFixeObjects = MIN_NB_FIXE_OBJECTS;
        _canRotate = false;
    }

    public void increaseDifficulty(float score)
    {
        // Score 5000 gives speed 80*0.5+20 = 60, fixed objects (int)(20*1.0+10) = 30, thrown
        // objects 5, and force 20*0.75+7 = 22.
        _speed = increaseSpeed(score);
        _nbFixeObjects = increaseFixeObjects(score);
        _nbThrowingObjects = increaseThrowingObjects(score);
        _throwingForce = increaseThrowingForce(score);

        // These flags only ever switch on and stay set for the life of this instance.
        if (!_canRotate && score > MAX_SCORE_ROTATE)
        {
            _canRotate = true;
        }

        if (!_canMove && score > MAX_SCORE_MOVE)
        {
            _canMove = true;
        }
    }

    float increaseMe(float score, float min, float max)
    {
        return max * (score / MAX_SCORE) + min;
    }

    float increaseSpeed(float score)
    {
        return MAX_SPEED * (score / MAX_SCORE) + MIN_SPEED;
    }

    int increaseFixeObjects(float score)
    {
        return (int)(MAX_NB_FIXE_OBJECTS * (score * 2 / MAX_SCORE) + MIN_NB_FIXE_OBJECTS);
    }

    float increaseObjectsBounce(float score)
    {
        return MAX_OBJECTS_BOUNCE * (score / MAX_SCORE) + MIN_OBJECTS_BOUNCE;
    }

    int increaseThrowingObjects(float score)
    {
        return (int)(MAX_NB_THROWING_OBJECTS * (score / MAX_SCORE));
    }

    float increaseThrowingForce(float score)
    {
        return MAX_THROWING_FORCE * (score / MAX_SCORE * 1.5f) + MIN_THROWING_FORCE;
    }

    #region getter

    public float speed
    {
        get { return _speed; }
    }

    public int nbThrowingObjects
    {
        get { return _nbThrowingObjects; }
    }

    public float throwingForce
    {
        get { return _throwingForce; }
    }

    public int nbFixeObjects
    {
        get { return _nbFixeObjects; }
    }

    public float objectsBounce
    {
        get { return _objectsBounce; }
    }

    public bool canRotate
    {
        get { return _canRotate; }
    }

    public bool canMove
    {
        get { return _canMove; }
    }

    #endregion

}
