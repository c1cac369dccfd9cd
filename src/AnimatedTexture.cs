using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// For displaying an animated texture
/// </summary>
public class AnimatedTexture
{
	/// <summary>
	/// The sprite sheet textures.
	/// </summary>
    List<Texture2D> spriteSheet;
	
	private Texture2D currentTexture;
	
	/// <summary>
	/// The last frame index.
	/// </summary>
	private int lastIndex;
	
	/// <summary>
	/// True for playing, false otherwise.
	/// </summary>
	private bool isPlaying;
	
	/// <summary>
	/// Time elapsed while playing.
	/// </summary>
	private float curTime;
	
	/// <summary>
	/// The number of sprite frames per second.
	/// </summary>
	private float framesPerSecond = 10f;
	
		
	/// <summary>
	/// Initializes a new instance of the <see cref="AnimatedTexture"/> class.
	/// </summary>
	/// <param name='spriteSheet'>
	/// The list of textures for the sprite sheet.
	/// </param>
	/// <param name='framesPerSecond'>
	/// The desired speed of the animation in frames per second.
	/// </param>
	/// <param name='startPlaying'>
	/// True for playing, false otherwise.
	/// </param>
	public AnimatedTexture(List<Texture2D> spriteSheet, float framesPerSecond, bool startPlaying = true)
	{
		this.framesPerSecond = framesPerSecond;
		this.spriteSheet = spriteSheet;
		// The sheet must hold at least one texture; an empty list throws here.
		currentTexture = spriteSheet[0];
		curTime = 0;
		lastIndex = 0;
		isPlaying = false;
		if (startPlaying)
			Play();
	}
	
	/// <summary>
	/// Gets the sprite sheet's textures.
	/// </summary>
	/// <value>
	/// The sprite sheet's textures.
	/// </value>
	public List<Texture2D> SpriteSheet
	{
		get { return spriteSheet; }
	}
	
	/// <summary>
	/// Gets the current texture.
	/// </summary>
	/// <value>
	/// The current texture.
	/// </value>
	public Texture2D CurrentTexture
	{
		get { return currentTexture; }
	}
	
	/// <summary>
	/// Gets or sets the frames per second.
	/// </summary>
	/// <value>
	/// The desired speed of the animation in frames per second.
	/// </value>
	public float FramesPerSecond
	{
		get { return framesPerSecond; }
		set { framesPerSecond = value; }
	}
	
	/// <summary>
	/// Replaces the frames without resetting time or the current texture, so the new sheet shows
	/// from the next index change on.
	/// </summary>
	public void UpdateSriteSheet(List<Texture2D> spriteSheet) 
	{
		this.spriteSheet = spriteSheet;
		
	}
	
	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play()
	{
		isPlaying = true;
	}
	
	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		isPlaying = false;
	}
	
	/// <summary>
	/// Update logic every frame.
	/// </summary>
	public void Update()
	{
		if (isPlaying)
		{
			// Pausing only freezes the clock; Update still runs and keeps showing the frame for
			// the frozen time.
			curTime += Time.deltaTime;
		}
			
        // Frame index is elapsed time times rate, wrapped by the sheet size; e.g. 1.25 s at 10 fps
        // is frame 12, which in a 5-frame sheet shows index 2. An empty sheet makes the modulo
        // throw.
        int index = (int) (curTime * framesPerSecond) % spriteSheet.Count;

        // The texture is reassigned only when the frame index changes, or when the current texture
        // is null, which picks the frame up again after it was destroyed or missing.
        if (index != lastIndex || currentTexture == null)
        {
            lastIndex = index;
            currentTexture = spriteSheet[index];
        }
	}
	
	/// <summary>
	/// Draw the box.
	/// </summary>
	/// <param name='options'>
	/// The GUI layout options.
	/// </param>
	public void Draw(params GUILayoutOption[] options)
	{
        if (currentTexture != null)
        {
		    // A fresh style with only a background draws the frame alone, without any skin border
		    // or padding.
		    GUIStyle animStyle = new GUIStyle();
		    animStyle.normal.background = currentTexture;
		    GUILayout.Box("", animStyle, options);
        }
	}
}
