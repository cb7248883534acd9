using UnityEngine;

/// <summary>
/// handle pattern changes
/// </summary>
public class PatternController : MonoBehaviour
{
    /// <summary>
    /// Shared material, so every object using it changes its texture together.
    /// </summary>
    public Material floorMaterial;

    public static SendPattern onPatternChanged;
    
    public Texture[] patternTextures;

    /// <summary>
    /// set pattern 
    /// </summary>
    /// <param name="pattern"> pattern type </param>
    public void SetPattern(Pattern pattern)
    {
        if (onPatternChanged != null)
        {
            onPatternChanged(pattern);
        }  
        // Texture index is the enum value, so patternTextures needs one entry per Pattern in enum
        // order.
        floorMaterial.mainTexture = patternTextures[(int)pattern];
    }

}
