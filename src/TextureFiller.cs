/*
 * Copies the source image into the render texture once, on Start.
 */
using UnityEngine;

public class TextureFiller : MonoBehaviour
{
    public Texture2D sourceImage;
    public RenderTexture targetTexture;

    void Start()
    {
        Graphics.Blit(sourceImage, targetTexture);
    }
    
}
