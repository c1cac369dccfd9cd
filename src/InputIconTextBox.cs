using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A text control that may contain input icons representing buttons on the player's input controller.
/// 
/// Icons will be parsed using the format [inputActionName], where inputActionName corresponds to an InputIcons input action.
/// </summary>
public class InputIconTextBox : MonoBehaviour
{
	/// <summary>
	/// Fraction of the text height to occupy with the input icon.
	/// </summary>
	public const float iconHeightFraction = 2f;

	/// <summary>
	/// Bracket pair that marks an action name inside the text, as in "[Jump]".
	/// </summary>
	private static char parseIconCharStart = '[';
	private static char parseIconCharEnd = ']';
	
	/// <summary>
	/// Inspector-assigned icon set; Start copies it into the static field that TextBox reads.
	/// </summary>
	public InputIcons inputIcons;
	
	// Serialized properties are assigned before Awake(), so we can initialize accordingly
	public static InputIcons icons;
	
	#region Unity Methods
	
	void Start()
	{
		if( inputIcons == null ) throw new ArgumentNullException( "inputIcons" );

		// Every instance writes the same static field, so the last Start to run wins.
		icons = inputIcons ?? icons;
	}
	
	#endregion

	#region Text Box Methods

	/// <summary>
	/// Draws a text control with any parsed input icons and returns the rectangle dimensions that the control occupies.
	/// 
	/// Must be called within OnGUI()!
	/// 
	/// Icons will be parsed using the format [inputActionName], where inputActionName corresponds to an InputIcons input action.
	/// </summary>
	/// <returns>Dimensions of the text box control.</returns>
	/// <param name="area">Position and dimensions for the text control.</param>
	/// <param name="text">Text to display in the control.</param>
	/// <param name="style">Style to be used for the text control.</param>
	/// <param name="iconHeightFract">Fraction of the text height to occupy with the input icon.</param>
	public static Rect TextBox( Rect area, string text, GUIStyle style, float iconHeightFract = iconHeightFraction )
	{
		return TextBox( area, new GUIContent( text ), style, iconHeightFract );
	}

	/// <summary>
	/// Draws a text control with any parsed input icons and returns the rectangle dimensions that the control occupies.
	/// 
	/// Must be called within OnGUI()!
	/// 
	/// Icons will be parsed using the format [inputActionName], where inputActionName corresponds to an InputIcons input action.
	/// </summary>
	/// <returns>Dimensions of the text box control.</returns>
	/// <param name="area">Position and dimensions for the text box control.</param>
	/// <param name="content">Content to display in the control.</param>
	/// <param name="style">Style to be used for the text control.</param>
	/// <param name="iconHeightFract">Fraction of the text height to occupy with the input icon.</param>
	public static Rect TextBox( Rect area, GUIContent content, GUIStyle style, float iconHeightFract = iconHeightFraction )
	{
		// Width of a "." in the text style, used as the gap between words and before icons.
		float spacePixels;		
		List<List<GUIContent>> contentLines;
		
		// With word wrap on, each line is split into single words so it can wrap at word
		// boundaries.
		contentLines = GetContentLines( content.text, style.wordWrap );
		
		GUIStyle minimalStyle = new GUIStyle( style );
		GUIStyle minimalTextStyle = new GUIStyle( style );
		minimalTextStyle.normal.background = null;

		RectOffset outsideMargin = style.margin;
		// The content area is the given area minus the style margin, kept at zero or more.
		Rect desiredArea = new Rect( area.x + outsideMargin.left, area.y + outsideMargin.top, Mathf.Max( 0, area.width - ( outsideMargin.left + outsideMargin.right ) ), Mathf.Max( 0, area.height - ( outsideMargin.top + outsideMargin.bottom ) ) );

		// With the default fraction of 2 and a 16-pixel text line, icons are 32 pixels tall, and
		// the line height grows to match.
		float iconHeight = minimalTextStyle.lineHeight * iconHeightFract;
		float lineHeight = Mathf.Max( minimalTextStyle.lineHeight, iconHeight );
		
		// Break up lines into content being too long if word wrap
		spacePixels = minimalTextStyle.CalcSize( new GUIContent( "." ) ).x;
		
		List<float> lineWidths = new List<float>();
		float largestLineWidth = 0.0f;
		// contentLines may grow during this loop, because lines that overflow move their tail into
		// a new line that the loop then measures.
		for( int line = 0; line < contentLines.Count; line++ ) {
			lineWidths.Add( 0.0f );
			
			for( int chunk = 0; chunk < contentLines[line].Count; chunk++ ) {
				Texture contentIcon = contentLines[line][chunk].image;
				float contentWidth;

				if( contentIcon != null ) {
					Vector2 fittedIconSize = GUIHelper.CalculateTextureSize( contentIcon, desiredArea.width, iconHeight );
					contentWidth = fittedIconSize.x;
				}
				else {
					Vector2 contentSize = minimalTextStyle.CalcSize( contentLines[line][chunk] );
					contentWidth = contentSize.x;
				}

				// Every chunk after the first on a wrapped line gets the space in front of it.
				contentWidth += style.wordWrap && chunk != 0 ? spacePixels : 0;
				
				// The first chunk always stays on its line, so a word wider than the area never
				// causes endless wrapping.
				if( style.wordWrap && chunk != 0 && lineWidths[line] + contentWidth > desiredArea.width ) {
					// add a new line to contentLines for this portion of the line
					contentLines.Insert( line + 1, new List<GUIContent>() );
					// The overflowing chunk and everything after it move to a new line inserted
					// directly below.
					contentLines[line + 1].AddRange( contentLines[line].GetRange( chunk, contentLines[line].Count - chunk ) );
					
					// remove the chunk content from the originating line
					contentLines[line].RemoveRange( chunk, contentLines[line].Count - chunk );
				}
				else {
					lineWidths[line] += contentWidth;
				}
			}
			
			if( lineWidths[line] > largestLineWidth )
				largestLineWidth = lineWidths[line];
		}
		
		// if we're wordWrapping, we need to specify our width exactly.
		// if we're not, it doesn't matter. the GUI.Box will simply extend to
		// the width of the text.
		desiredArea.width = style.wordWrap ? Mathf.Max( desiredArea.width, largestLineWidth ) : largestLineWidth;
		
		// calculate the height the box should be set to.
		desiredArea.height = lineHeight * contentLines.Count;
		
		Rect paddedArea = new Rect( area.x, area.y, desiredArea.width + outsideMargin.left + outsideMargin.right, desiredArea.height + outsideMargin.top + outsideMargin.bottom );
		// The whole box, margins included, is aligned inside the given area by the style
		// alignment.
		paddedArea = GUIHelper.GetAlignedRect( area, paddedArea, style.alignment );

		GUI.Box( paddedArea, GUIContent.none, minimalStyle );

		// re-adjust desiredArea so that the text is the proper size and is adjusted by padding
		desiredArea = GUIHelper.GetAlignedRect( paddedArea, desiredArea, style.alignment, outsideMargin );
		
		// take off the padding and instead create a rectangle idea for each line
		Rect lineRect = new Rect( desiredArea );
		lineRect.height = lineHeight;
		
		for( int line = 0; line < contentLines.Count; line++ ) {
			// Each line is aligned on its own measured width, so centered text is centered line by
			// line.
			Rect lineContents = GUIHelper.GetAlignedRect( lineRect, new Rect( lineRect.x, lineRect.y, lineWidths[line], lineRect.height ), style.alignment );
			
			// now that we have a Rect for the entirety of the line, we can individually align each piece of content correctly
			for( int chunk = 0; chunk < contentLines[line].Count; chunk++ ) {
				GUIContent chunkContent = contentLines[line][chunk];
				
				// set the size of this chunk: either a portion of the line or the entire line (or if there's only one portion)
				Texture contentIcon = chunkContent.image;
				// Chunk widths are measured again exactly as in the measuring pass, so they match
				// lineWidths.
				float chunkWidth = contentIcon != null ? GUIHelper.CalculateTextureSize( contentIcon, desiredArea.width, iconHeight ).x : minimalTextStyle.CalcSize( chunkContent ).x;
				lineContents.width = chunkWidth;
				
				if( contentIcon != null ) {
					// if we're not wrapping the lines, we actually need a bit
					// of space before the image.
					if( !style.wordWrap )
						lineContents.x += spacePixels;
					
					// Icons are centered on the line vertically, whatever the text height.
					GUI.DrawTexture( new Rect( lineContents.x, lineContents.center.y - 0.5f * iconHeight, lineContents.width, iconHeight ), contentIcon );
				}
				else {
					GUI.Label( lineContents, chunkContent, minimalTextStyle );
				}

				lineContents.x = lineContents.xMax + ( style.wordWrap ? spacePixels : 0 );
			}
			
			// Lines stack downward, each one lineHeight tall.
			lineRect.y = lineRect.yMax;
		}

		return paddedArea;
	}
	
	#endregion

	#region Content Parsing Methods

	/// <summary>
	/// Returns a list of lines of GUIContent, given a text string with portions to parse.
	/// </summary>
	private static List<List<GUIContent>> GetContentLines ( string text, bool splitIntoWords ) 
	{
		char[] splitCharArray = new char[1] { ' ' };
		char[] splitEndlineArray = new char[1] { '\n' };

		// Lines are split on '\n' only, so a '\r' stays inside the text.
		string[] textLines = text.Split( splitEndlineArray );
		
		List<List<GUIContent>> contentLines = new List<List<GUIContent>>();
		
		for( int line = 0; line < textLines.Length; line++ ) {
			contentLines.Add( new List<GUIContent>() );

			int startIconIndex = 0;
			int endIconIndex = 0;

			while( startIconIndex != -1 && endIconIndex != -1 ) {
				// The search resumes from the start of the remaining text, which is cut down after
				// every icon found.
				startIconIndex = textLines[line].IndexOf(parseIconCharStart, endIconIndex);
				if( startIconIndex != -1 ) {
				    endIconIndex = textLines[line].IndexOf(parseIconCharEnd, startIconIndex);
			
					// An opening bracket without a closing one ends the scan, and the rest is
					// treated as plain text.
					if( endIconIndex != -1 ) {
						
						// The token keeps its brackets; it is shown as literal text when no icon
						// matches.
						string iconActionName = textLines[line].Substring( startIconIndex, endIconIndex - startIconIndex + 1 );
						Texture2D icon = icons.GetIconByActionName( StringExtensions.SubstringBetween( iconActionName, parseIconCharStart, parseIconCharEnd ) );
						
						// The text before the token becomes words or one chunk, depending on word
						// wrap.
						string textPart = textLines[line].SubstringBefore( iconActionName );
						if( textPart.Length > 0 ) {
							if( splitIntoWords ) {
								string[] words = textPart.Trim().Split( splitCharArray );
								
								foreach( string word in words ) {
									contentLines[line].Add( new GUIContent( word ) );
								}
							}
							else {
								contentLines[line].Add( new GUIContent( textPart ) );
							}
						}

						contentLines[line].Add( icon != null ? new GUIContent( iconActionName, icon ) : new GUIContent( iconActionName ) );
						
						// Only the text after the first occurrence of the token stays, so a
						// repeated token is found again on the next pass.
						textLines[line] = textLines[line].SubstringAfter( iconActionName );
						startIconIndex = 0;
						endIconIndex = 0;
					}
				}
			}
			
			if( textLines[line].Length > 0 ) {
				if( splitIntoWords ) {
					string[] words = textLines[line].Trim().Split( splitCharArray );
					
					for( int i = 0; i < words.Length; i++ ) {
						contentLines[line].Add( new GUIContent( words[i] ) );
					}
				}
				else {
					contentLines[line].Add( new GUIContent( textLines[line] ) );
				}
			}
		}

		return contentLines;
	}
	
	#endregion
}
