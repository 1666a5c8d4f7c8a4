/*
 * Serializable question types: raw string identifiers, and a resolved form holding a sprite, an
 * answer and audio.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestionData
{
    public string gameid;
    public string correct_answer;
    public string imageid;
}

[Serializable]
public class Question
{
    public Sprite questionSprite;
    public string correctAnswer;
    public AudioClip soundClip;
}
