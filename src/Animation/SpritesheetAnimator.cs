using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shadow_Thief.Animation
{
	public delegate void AnimationEvent(int state1, int state2);
	
	
	/// <summary>
	/// Plays sprite-sheet animations keyed by a (state1, state2) pair, where state2 of -1 marks an
	/// animation that matches any second state. Queued animations play once each and then fall back
	/// to the last animation set directly.
	/// </summary>
	public class SpritesheetAnimator
	{
		Texture2D spriteSheet;
		/// <summary>
		/// Keys are Vector2 pairs of integer states, so lookups must build the same whole-number
		/// pair, e.g. (3, -1).
		/// </summary>
		Dictionary<Vector2, SpriteAnimation> Animations = new Dictionary<Vector2, SpriteAnimation>();
		Queue<Vector2> QueuedAnimations = new Queue<Vector2>();
		AnimationEvent queuedAnimationFinished;
		
		/// <summary>
		/// Row and column of the first cell of the current animation, plus its cell count. These
		/// defaults hold only until an animation is set.
		/// </summary>
		int rowNumber = 5;
		int colNumber = 1;
		int totalCells = 1;
		int fps = 10;
		int CurState1, CurState2;
		
		Vector2 scaleVector = new Vector2(1.0f, 1.0f);
		Vector2 drawPosOffset;
		Vector2 frameSize;
		Vector2 QueuedAnimation = new Vector2(-1, -1), CurrentAnimation;
		
		public Vector2 trim = Vector2.Zero;
		
		int colCount; // The total number of columns in the spritesheet
		int rowCount; // The total number of rows in the spritesheet
		
		int uIndex = 0; // The U index for the texture coordinates
		int vIndex = 0; // The V index for the texture coordinates
		
		bool reverseX, reverseY;
		bool playingQueue=false;
		
		/// <summary>
		/// Seconds elapsed in the current animation. It is reset to zero whenever a new animation
		/// is unpacked, so the frame index restarts at 0.
		/// </summary>
		float curTime = 0.0f;
		
		Rectangle curFrameRect;
		
		/// <summary>
		/// Raised with the states of a queued animation each time it finishes its last frame,
		/// before the next queued animation or the current one is restored.
		/// </summary>
		public event AnimationEvent QueuedAnimationFinished
		{
			add { queuedAnimationFinished = (AnimationEvent)AnimationEvent.Combine(queuedAnimationFinished,value); }
			remove { queuedAnimationFinished = (AnimationEvent)AnimationEvent.Remove(queuedAnimationFinished,value); }
		}
		
		public SpritesheetAnimator(Texture2D spritesheet, int columns, int rows)
		{
			spriteSheet = spritesheet;
			colCount = columns;
			rowCount = rows;
			
			// Offset that centres the sheet on the draw position. Draw multiplies it by frameSize,
			// so with 4 columns and a 256-wide sheet it becomes -128 * 0.25 = -32 pixels.
			drawPosOffset = new Vector2(spriteSheet.Width * -0.5f,spriteSheet.Height * -0.5f);
			// Size of one cell in texture coordinates, e.g. 4 columns gives 0.25 of the sheet
			// width. A zero column or row count gives an infinite size.
			frameSize = new Vector2(1.0f/colCount,1.0f/rowCount);
		}
		
		public void ChangeSpriteSheet(Texture2D spritesheet, int columns, int rows)
		{
			spriteSheet = spritesheet;
			colCount = columns;
			rowCount = rows;
			
			drawPosOffset = new Vector2(spriteSheet.Width * -0.5f,spriteSheet.Height * -0.5f);
			frameSize = new Vector2(1.0f/colCount,1.0f/rowCount);
		}
		
		// Adds an animation when given specific state1 and state2 ints.
		// If there is no state2, then pass in -1. Also specify what scale the sprite 
		// animation should be drawn as. Negative scale flips the sprite in the direction 
		// of the negated scale
		public void AddAnimation(int state1, int state2, int rowNum, int colNum, int totalCells, int framepersec)
		{
			// Dictionary.Add throws if the same (state1, state2) pair is added twice.
			Animations.Add(new Vector2(state1, state2), new SpriteAnimation(rowNum, colNum, totalCells, framepersec, 
			                                                                new Scale(new Vector2(1.0f,1.0f),false,false)));
		}

		public void AddAnimation(int state1, int state2, int rowNum, int colNum, int totalCells, int framepersec, float scale)
		{
			Animations.Add(new Vector2(state1, state2), new SpriteAnimation(rowNum, colNum, totalCells, framepersec, 
			                                                                CreateScale(scale, scale)));
		}
		
		public void AddAnimation(int state1, int state2, int rowNum, int colNum, int totalCells, int framepersec, float scaleX, float scaleY)
		{
            Animations.Add(new Vector2(state1, state2), new SpriteAnimation(rowNum, colNum, totalCells, framepersec,
                                                                            CreateScale(scaleX, scaleY)));
		}
		
		// Sets the animation when there are two states passed in. Returns true if the 
		// specified animation exists.
		public bool SetAnimation(int state1, int state2)
		{
			SpriteAnimation anim;
			// An exact pair is tried first. Otherwise the state1 entry with state2 of -1 is used
			// as a fallback.
			if(Animations.TryGetValue(new Vector2(state1,state2), out anim))
			{
				CurState1 = state1;
				CurState2 = state2;
				// The queued pair is not recorded as CurrentAnimation, so when the queue empties
				// the animator returns to the last directly set animation rather than repeating
				// the queued one.
				if(!Vector2.Equals(new Vector2(state1,state2),QueuedAnimation))
				{
					CurrentAnimation = new Vector2(state1,state2);
				}
				// While a queue plays, only the state and CurrentAnimation are updated. The
				// visible animation switches once the queue ends.
				if(!playingQueue)
				{
					SetAnimation(anim);
				}
				return true;
			}
			else if(Animations.TryGetValue(new Vector2(state1,-1),out anim))
			{
				CurState1 = state1;
				CurState2 = -1;
				if(!Vector2.Equals(new Vector2(state1,-1),QueuedAnimation))
				{
					CurrentAnimation = new Vector2(state1,-1);
				}
				if(!playingQueue)
				{
					SetAnimation(anim);
				}
				return true;
			}
			return false;
		}
		
		public bool SetAnimation(Vector2 intVector)
		{
			return SetAnimation((int)intVector.X,(int)intVector.Y);
		}
		
		public bool QueueAnimation(int state1, int state2)
		{
			return QueueAnimation(new Vector2(state1,state2));
		}
		
		public bool QueueAnimation(Vector2 intStates)
		{
			SpriteAnimation anim;
			// The pair is accepted only if its state1 is greater than the state1 of the queued
			// animation, and it must exist exactly, with no -1 fallback. Before any queue and
			// after one ends QueuedAnimation.X is -1, so any state1 of 0 or more can start a new
			// queue.
			if(intStates.X > QueuedAnimation.X && Animations.TryGetValue(intStates,out anim))
			{
				if(playingQueue == false)
				{
					QueuedAnimation = intStates;
					
					// Because playingQueue is still false here, SetAnimation applies the queued
					// animation at once. The flag must be set afterwards, or the switch would be
					// deferred.
					SetAnimation(QueuedAnimation);
					playingQueue = true;
				}
				else
				{
					QueuedAnimations.Enqueue(intStates);
				}
				return true;
			}
			return false;
		}
		
		// Animation parameters are unpacked and used
		void SetAnimation(SpriteAnimation animation)
		{	
			rowNumber= animation.Row;
			colNumber = animation.Column;
			totalCells = animation.Length;
			fps = animation.FPS;
			scaleVector = animation.Scale.scale;
			reverseX = animation.Scale.flipX;
			reverseY = animation.Scale.flipY;
			curTime = 0.0f;
			// The centring offset is rescaled by the animation's scale, so a 2x animation is
			// shifted twice as far and stays centred.
			drawPosOffset = new Vector2(spriteSheet.Width * -0.5f * Math.Abs(animation.Scale.scale.X),
			                            spriteSheet.Height * -0.5f * Math.Abs(animation.Scale.scale.Y));
		}
		
		/// <summary>
		/// Turns a negative scale into a flip flag plus a positive magnitude. For example, (-2, 1)
		/// gives scale (2, 1) with flipX true.
		/// </summary>
		Scale CreateScale(float scaleX, float scaleY)
		{
			bool flipx = false, flipy = false;
			Vector2 scale= new Vector2(scaleX,scaleY);
			
			if(scaleX < 0)
			{
				flipx = true;
				scale.X = Math.Abs(scaleX);
			}
			else
			{
				flipx = false;
			}
			if(scaleY < 0)
			{
				flipy = true;
				scale.Y = Math.Abs(scaleY);
			}
			else
			{
				flipy = false;
			}
			return new Scale(scale, flipx, flipy);
		}
		
		// Sets the scale of the sprite based on what x and y direction to scale by.
		// Flips the sprite around the specified direction (Ex: negative X flips along the x axis)
		void SetScale(float scaleX, float scaleY)
		{
			scaleVector = new Vector2(scaleX,scaleY);
			if(scaleX < 0)
			{
				reverseX = true;
				scaleVector.X = Math.Abs(scaleX);
			}
			else
			{
				reverseX = false;
			}
			if(scaleY < 0)
			{
				reverseY = true;
				scaleVector.Y = Math.Abs(scaleY);
			}
			else
			{
		     	reverseY = false;
			}
		} 
		
		int reverseIndex(int idx, int count)
		{
			return count - idx;
		}
		
		void SetSpriteFrame(float timeSinceLastUpdate)
		{
			// Update passes ElapsedGameTime.TotalMilliseconds, so the scale here is 0.001.
			curTime += timeSinceLastUpdate*0.001f; // convert milliseconds to seconds
                                                   //(keeps the fps consistent across platforms)
			// Round down for frame index
			int frameIdx = (int)(curTime * fps);
			
			// Set the animation frame
			// If playing a queue, do not loop the animation
			if(playingQueue)
			{
				// Stop when animation is over, even if a slow update stepped past its last frame
				if(frameIdx >= totalCells)
				{
					playingQueue = false;
					
					if(queuedAnimationFinished != null)
						queuedAnimationFinished((int)QueuedAnimation.X,(int)QueuedAnimation.Y);
					
					// Play next animation if one is queued
					if(QueuedAnimations.Count == 0)
					{
						QueuedAnimation.X = -1;
						QueuedAnimation.Y = -1;
						SetAnimation(CurrentAnimation);
					}
					else
					{
						QueuedAnimation = QueuedAnimations.Dequeue();
						SetAnimation(QueuedAnimation);
						
						// SetAnimation(Vector2) routes back through the public SetAnimation, which
						// skips applying the animation while playingQueue is true. So the flag is
						// restored only after the call.
						playingQueue = true;
					}
					
					// Restart animation
					frameIdx = 0;
				}
			}
			else 
			frameIdx %= totalCells;
			
			// Set U and V indices
			uIndex = frameIdx % colCount;
			// Cells run left to right and then wrap to the next row, counted from (colNumber, rowNumber).
			vIndex = frameIdx / colCount;
			
			// Calculate the sprite region based on the U and V indices
			Vector2 sprU = new Vector2((uIndex+colNumber) * frameSize.X, (vIndex+rowNumber) * frameSize.Y);
			
			//Calculate trim
			sprU.X += trim.X/2;
			sprU.Y += trim.Y/2;
			
			// Create the sprite source rectictangle
			curFrameRect = new Rectangle((int)(sprU.X * spriteSheet.Width),
					(int)(sprU.Y * spriteSheet.Height),
					(int)(frameSize.X * spriteSheet.Width),
					(int)(frameSize.Y * spriteSheet.Height));
		}
		
		public void Update(GameTime time)
		{
			// Set current frame
			SetSpriteFrame((float)time.ElapsedGameTime.TotalMilliseconds);
		}
		
		public void Draw(SpriteBatch spritebatch, Vector2 position)
		{
			// Draw using default control units
			this.Draw(spritebatch,position, Color.White);
		}
		
		public void DrawScreenUnits(SpriteBatch spritebatch, Vector2 position)
		{
			// Draw using direct acess to units on screen
			this.DrawScreenUnits(spritebatch,position, Color.White);
		}
		
		public void Draw(SpriteBatch spritebatch, Vector2 position, Color color)
		{
			// Default layer
			Draw(spritebatch,position,color,0.0f);
		}
		
		public void DrawScreenUnits(SpriteBatch spritebatch, Vector2 position, Color color)
		{
			DrawScreenUnits(spritebatch,position,color,0.0f);
		}
		
		public void Draw(SpriteBatch spritebatch, Vector2 position, Color color, float layer)
		{
			Vector2 sprPos = new Vector2(drawPosOffset.X * frameSize.X, drawPosOffset.Y * frameSize.Y);
			
			// The pixel offset is converted to simulation units so it can be added to a body
			// position given in simulation units.
			sprPos = ConvertUnits.ToSimUnits(sprPos) + position;
            
			// Account for reversible scale
			// Draw sprite with set position and pivot at the center, scaling, and reversing
			if(reverseX)
			{
				// Flipping on both axes mirrors the sprite on both.
				if(reverseY)
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 ConvertUnits.ToSimUnits(scaleVector),
					                 SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, layer);
				}
				else
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 ConvertUnits.ToSimUnits(scaleVector),
					                 SpriteEffects.FlipHorizontally, layer);
				}
			}
			else
			{
				if(reverseY)
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 ConvertUnits.ToSimUnits(scaleVector),
					                 SpriteEffects.FlipVertically, layer);
				}
				else
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 ConvertUnits.ToSimUnits(scaleVector),
					                 SpriteEffects.None, layer);
				}
			}
		}
		
		public void DrawScreenUnits(SpriteBatch spritebatch, Vector2 position, Color color, float layer)
		{
			// Same as Draw, except the position and scale stay in screen pixels.
			Vector2 sprPos = new Vector2( drawPosOffset.X * frameSize.X, drawPosOffset.Y * frameSize.Y) + position;

            // Account for reversible scale
			// Draw sprite with set position and pivot at the center, scaling, and reversing
			if(reverseX)
			{
				if(reverseY)
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 scaleVector,
					                 SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, layer);
				}
				else
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 scaleVector,
					                 SpriteEffects.FlipHorizontally, layer);
				}
			}
			else
			{
				if(reverseY)
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 scaleVector,
					                 SpriteEffects.FlipVertically, layer);
				}
				else
				{
					spritebatch.Draw(spriteSheet, 
					                 sprPos, 
					                 curFrameRect,
					                 color,
					                 0.0f,
					                 Vector2.Zero,
					                 scaleVector,
					                 SpriteEffects.None, layer);
				}
			}
		}
	}
		
	// Contains the animation's frameRect for sprite sheet, number of frames in animation, and fps.
	// Also the scale to draw sprites as specified by the sprite animator, and whether to flip in
	// the x and y direction
	struct SpriteAnimation
	{
		public int Row;
		public int Column;
		public int Length;
		public int FPS;
		public Scale Scale;
		
		public SpriteAnimation(int row, int column, int length, int fps, Scale scale)
		{
			Row = row;
			Column = column;
			Length = length;
			FPS = fps;
			Scale = scale;
		}
	}
	
	struct Scale
	{
		public Vector2 scale;
		public bool flipX;
		public bool flipY;
		
		public Scale(Vector2 scale, bool flipx, bool flipy)
		{
			this.scale = scale;
			flipX = flipx;
			flipY = flipy;
		}
	}
}
