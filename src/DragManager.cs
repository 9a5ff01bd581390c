/*
 * Runs a mouse-driven drag of an IDraggable and shows feedback either as frames painted straight
 * on the screen or as translucent owned windows moved with SetWindowPos. BeginDrag records the
 * start mouse position and start rectangle, may snapshot the dragged content into a bitmap,
 * captures the mouse and installs this object as an application message filter. PreFilterMessage
 * then sends mouse moves to Drag, left-button release to EndDrag, and right or middle clicks,
 * context menu or cancel-mode messages to CancelDrag. Drag moves the feedback only after the
 * pointer passes the system drag threshold. ResetDragging clears the feedback, disposes the ghost
 * window, bitmap and cursor, releases capture and removes the filter.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.Docking;
using System.Runtime.InteropServices;
using System.Drawing;
using Telerik.WinControls.UI;


namespace Telerik.WinControls.Docking
{
    /// <summary>
	/// Creates a ghost copy of a control or shim.
	/// </summary>
	public class DragManager : IMessageFilter, IDragManager, IDisposable
	{
		private DockingManager manager;
		
        /// <summary>
        /// Selects how feedback is drawn; DisplayDragRectangle, ClearDragRectangle and
        /// DrawShimFrame all switch on it, and the ghost window is prepared up front only in the
        /// TranslucentGhostRectangle mode.
        /// </summary>
        protected DockingHintsType dockingHintsType = DockingHintsType.TranslucentGhostRectangle;

		/// <summary>
		/// Created lazily by the OutlineForm getter and disposed and nulled by ResetDragging, so
		/// each drag gets a fresh window.
		/// </summary>
		private RadShimControl outlineForm = null;
		/// <summary>
		/// Unlike outlineForm, ResetDragging only hides this window; it is disposed only in
		/// Dispose.
		/// </summary>
		private RadShimControl shimForm = null;
		
		/// <summary>
		/// True from BeginDrag until ResetDragging; PreFilterMessage ignores mouse and key input
		/// while it is false.
		/// </summary>
		private bool isDragging = false;
		/// <summary>
		/// Latches to true once movement reaches SystemInformation.DragSize, or at once when
		/// BeginDrag gets immediateDrag; only ResetDragging sets it back.
		/// </summary>
		protected bool isRealDrag = false;

		/// <summary>
		/// Screen position at BeginDrag; the baseline for both the drag threshold and the rectangle
		/// offset.
		/// </summary>
		private Point initialMousePosition = Point.Empty;

        /// <summary>
        /// previousDragRectangle is the last rectangle drawn, so the frame modes can erase it by
        /// repeating the drawing call; currentDragRectangle is written by CalculateDragRectangle.
        /// </summary>
        protected Rectangle initialDragRectangle = Rectangle.Empty;//start position of the drag
        protected Rectangle previousDragRectangle = Rectangle.Empty;
        protected Rectangle currentDragRectangle = Rectangle.Empty;

		/// <summary>
		/// Owned by this class: disposed before being replaced, in ResetDragging and in Dispose.
		/// </summary>
		protected Bitmap draggedInstanceImage = null;

		protected IDraggable draggedInstance = null;

		/// <summary>
		/// Kept only so ResetDragging can dispose the cursor that the three-argument BeginDrag
		/// creates.
		/// </summary>
		private Cursor dragCursor = null;

		/// <summary>
		/// False by default, in which case PreFilterMessage returns at once and the drag never
		/// reacts to mouse or keys through the filter.
		/// </summary>
		private bool filterMode = false;

		public DragManager()
		{
		}

		/// <summary>
		/// Gets or sets the docking manager.
		/// </summary>
		internal DockingManager DockManager
		{
			get
			{
				return manager;
			}
			set
			{
				manager = value;
			}
		}

		/// <summary>
		/// Should be called after a child is created.
		/// </summary>
		/// <param name="owned">The child.</param>
		protected virtual void AddOwnedForm(Control owned)
		{
			// The owner is whatever window is active on the calling thread right now; setting
			// GWL_HWNDPARENT makes it the Windows owner of the feedback window without making the
			// feedback a child window.
			IntPtr owner = UnsafeNativeMethods.GetActiveWindow();

			UnsafeNativeMethods.SetWindowLong(new HandleRef(this,owned.Handle), UnsafeNativeMethods.GWL_HWNDPARENT, new HandleRef(this,owner));
		}

		/// <summary>
		/// Initializes the outline form.
		/// </summary>
		protected virtual void InitializeOutlineForm(Bitmap image)
		{
			// The window is built once; later calls only swap its background image.
			// DragDockOpacity is applied unless the dragged item is an IDockable whose
			// DefaultPresenter is a DocumentPresenterControl.
			if ( outlineForm == null )
			{
				outlineForm = TelerikHelper.CreateOutlineForm1(image);

                IDockable dockable = this.draggedInstance as IDockable;
                DocumentPresenterControl documentPresenter = dockable != null ? dockable.DefaultPresenter as DocumentPresenterControl : null;

                if (manager != null && documentPresenter == null)
                    outlineForm.Opacity = manager.DragDockOpacity;

				AddOwnedForm(outlineForm);
			}

			// A null image keeps the current background, and the same bitmap reference is not
			// reassigned.
			if (image != null && outlineForm.BackgroundImage != image )
			{
				outlineForm.BackgroundImage = image;
			}
		}

		/// <summary>
		/// Displays the drag rectangle.
		/// </summary>
		/// <param name="rectangle">The rectangle to be drawn.</param>
		protected virtual void DisplayDragRectangle(Rectangle rectangle)
		{
			// ClearDragRectangle erases the three frame modes by making the same call again on
			// previousDragRectangle, so each drawn frame must be cleared exactly once before the
			// next one.
			switch (dockingHintsType)
			{
				case DockingHintsType.HalftoneFrame:
					TelerikPaintHelper.DrawWindowMoveFrame(rectangle);
					break;
				case DockingHintsType.ReversibleFrame:
					TelerikPaintHelper.DrawReversibleFrame(rectangle);
					break;
				case DockingHintsType.ReversibleRectangle:
					// (filled) reversible rectangle
					TelerikPaintHelper.FillReversibleRectangle(rectangle);
					break;
                case DockingHintsType.TranslucentColorRectangle:
                case DockingHintsType.TranslucentGhostRectangle:
					// Skips the native call when the window is already visible at this exact
					// rectangle; reading OutlineForm here creates the window if needed.
					if ( rectangle == OutlineForm.RectangleToScreen(OutlineForm.ClientRectangle) && OutlineForm.Visible)
						return;
					// HWND_TOP with SWP_NOACTIVATE moves, sizes and shows the ghost without taking
					// focus from the window the drag started in.
					SafeNativeMethods.SetWindowPos(new HandleRef(this,OutlineForm.Handle), NativeMethods.HWND_TOP,
						rectangle.X,
						rectangle.Y,
						rectangle.Width,
						rectangle.Height,
						NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_SHOWWINDOW);  
                    
					// Keeps the WinForms Visible property in step with the SWP_SHOWWINDOW just
					// applied.
					if ( !OutlineForm.Visible )
						OutlineForm.Visible = true;
					break;
				case DockingHintsType.Default://No hints
				default:
					break;
			}
		}
        
		/// <summary>
		/// Clears the drag rectangle.
		/// </summary>
		protected virtual void ClearDragRectangle()
		{
			switch (dockingHintsType)
			{
				case DockingHintsType.HalftoneFrame:
					TelerikPaintHelper.DrawWindowMoveFrame(previousDragRectangle);
					break;
				case DockingHintsType.ReversibleFrame:
					TelerikPaintHelper.DrawReversibleFrame(previousDragRectangle);
					break;
				case DockingHintsType.ReversibleRectangle:
					// (filled) reversible rectangle
					TelerikPaintHelper.FillReversibleRectangle(previousDragRectangle);
					break;
                case DockingHintsType.TranslucentColorRectangle:
                case DockingHintsType.TranslucentGhostRectangle:
                    // The translucent modes move one window in place, so there is nothing to erase
                    // between moves.
                    return;
				case DockingHintsType.Default://No hints
				default:
					break;
			}
		}

		/// <summary>
		/// Initializes the shim form.
		/// </summary>
		protected virtual void InitializeShimForm()
		{
			// Same lazy creation and opacity rule as the outline window, but without an image.
			if ( shimForm == null )
			{
				shimForm = TelerikHelper.CreateOutlineForm1(null);

                IDockable dockable = this.draggedInstance as IDockable;
                DocumentPresenterControl documentPresenter = dockable != null ? dockable.DefaultPresenter as DocumentPresenterControl : null;

				if ( manager != null && documentPresenter == null )
					shimForm.Opacity = manager.DragDockOpacity;

				AddOwnedForm(shimForm);
			}
		}


		/// <summary>
		/// Draws a rectangle based on the location and size of the shim. The shim is the window or control under the drag ghost.
		/// </summary>
		/// <param name="rectangle">Rectangle representing the shim.</param>
		protected virtual void DrawShimFrame(Rectangle rectangle)
		{
            // Only the two translucent modes show a shim; any other mode draws nothing here.
            if (dockingHintsType == DockingHintsType.TranslucentGhostRectangle || dockingHintsType == DockingHintsType.TranslucentColorRectangle)
            {
                // if the rectangle passed into this method and the rectangle of the shim form are the same - method execution halts
                if (rectangle == ShimForm.RectangleToScreen(ShimForm.ClientRectangle) && ShimForm.Visible)
                    return;
                // Like the outline window, but SWP_FRAMECHANGED is also passed.
                SafeNativeMethods.SetWindowPos(new HandleRef(this, ShimForm.Handle), NativeMethods.HWND_TOP,
                                                rectangle.X,
                                                rectangle.Y,
                                                rectangle.Width,
                                                rectangle.Height,
                                                NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_FRAMECHANGED | NativeMethods.SWP_SHOWWINDOW);

                if (!ShimForm.Visible)
                    ShimForm.Visible = true;
            }
            
		}

		/// <summary>
		/// Clears any drawings made on the shim window.
		/// </summary>
		protected virtual void ClearShimFrame()
		{
			// Tests the field rather than the property so clearing never creates a shim window
			// that did not exist.
			if ( shimForm != null && ShimForm.Visible )
			{
				// SWP_NOSIZE and SWP_NOMOVE make the position arguments ignored, so this call only
				// hides the window.
				SafeNativeMethods.SetWindowPos(new HandleRef(this,ShimForm.Handle), NativeMethods.HWND_TOP,
					ShimForm.Left,
					ShimForm.Top,
					ShimForm.Width,
					ShimForm.Height,
					NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE |
					NativeMethods.SWP_HIDEWINDOW | NativeMethods.SWP_DEFERERASE);

				ShimForm.Visible = false;
			}
		}
		
		/// <summary>
		/// Processes the current command keys.
		/// </summary>
		/// <param name="message">Message to be processed.</param>
		/// <param name="keyData">Keys to be processed.</param>
		protected virtual bool ProcessCmdKey(ref int message, Keys keyData)
		{
			// Hook called by PreFilterMessage for Ctrl key down and up; the base version does
			// nothing.
			return false;
		}

		
		/// <summary>
		/// Processes the current command keys.
		/// </summary>
		/// <param name="message">Message to be processed.</param>
		/// <param name="keyData">Keys to be processed.</param>
		protected virtual bool ProcessDialogKey(ref int message, Keys keyData)
		{
			// Escape on key down cancels the drag; every path returns false.
			switch (message)
			{
				case WindowMessages.WM_KEYDOWN:
				case WindowMessages.WM_SYSKEYDOWN:
					if ( keyData == Keys.Escape )
					{
                        CancelDrag();
						return false;
					}
					break;
			}

			return false;
		}

		/// <summary>
		/// Calculates current drag rectangle.
		/// </summary>
		protected virtual Rectangle CalculateDragRectangle(Point mousePosition)
		{
            // Only the position changes, never the size. Example: start rectangle
            // (100,50,200,150), start mouse (120,60), mouse now (150,40) gives dx=30, dy=-20, an
            // offset of (31,-19) and a result of (131,31,200,150).
            Rectangle rect = initialDragRectangle;
			int dy = mousePosition.Y - initialMousePosition.Y;
			int dx = mousePosition.X - initialMousePosition.X;
			rect.Offset(dx + 1, dy + 1);
		
			currentDragRectangle = rect;
			return rect;
		}

		/// <summary>
		/// Resets the dragging variables.
		/// </summary>
		protected virtual void ResetDragging()
		{
			// Erases a frame only if one was drawn, since previous equals initial until the first
			// real Drag; OnDragEnded runs while draggedInstance is still set.
			try
			{
				if ( initialDragRectangle != previousDragRectangle )
					ClearDragRectangle();
				ClearShimFrame();

				if ( DraggedInstance != null )
					DraggedInstance.OnDragEnded();


				if ( draggedInstance is Control )
					((Control) draggedInstance).Cursor = Cursors.Default;

				isRealDrag = false;
				
				// Tests the field, because reading OutlineForm would rebuild the window.
				if ( outlineForm != null )
				{
					OutlineForm.Dispose();
					OutlineForm = null;
				}

				if ( draggedInstanceImage != null )
				{
					draggedInstanceImage.Dispose();
					draggedInstanceImage = null;
				}
			
				Control control = draggedInstance as Control;
				if ( control != null )
				{
					control.Capture = false;
					control.Cursor = Cursors.Default;

					// Shows the control again if it was hidden during the drag and has not been
					// disposed.
					if ( !control.IsDisposed && !control.Visible )
						control.Visible = true;
				}
				if ( dragCursor != null )
				{
					dragCursor.Dispose();
					dragCursor = null;
				}
				draggedInstance = null;
			
				Application.RemoveMessageFilter(this);
			}
			finally
			{
				// In finally, so the drag counts as ended even if an earlier cleanup step throws.
				isDragging = false;
			}
		}

		/// <summary>
		/// Checks if the mouse has travelled the distance required to begin dragging for real.
		/// </summary>
		protected virtual bool IsRealDrag(Point mousePosition)
		{
			// Either axis alone is enough. Example with a drag size of 4 by 4 and start (100,100):
			// (103,102) is not yet a drag, but (104,100) is.
			if ( !isRealDrag )
			{
				isRealDrag = Math.Abs(mousePosition.X - initialMousePosition.X) >= SystemInformation.DragSize.Width ||
							 Math.Abs(mousePosition.Y - initialMousePosition.Y) >= SystemInformation.DragSize.Height;
			}
			return isRealDrag;
		}

		/// <summary>
		/// Gets the outline form.
		/// </summary>
		protected RadShimControl OutlineForm
		{
			// Reading this property creates the window if needed and refreshes its background from
			// draggedInstanceImage.
			get
			{
				// Makes sure it is initialized
				InitializeOutlineForm(draggedInstanceImage);
	
				return outlineForm;
			}
			set
			{
				outlineForm = value;
			}
		}

		/// <summary>
		/// Gets the shim form.
		/// </summary>
		protected RadShimControl ShimForm
		{
			get
			{
				// Makes sure it is initialized
				InitializeShimForm();

				return shimForm;
			}
			set
			{
				shimForm = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the drag manager should support keyboard input during dragging
		/// </summary>
		protected virtual bool ShouldEnterFilterMode
		{
			get
			{
				return filterMode;
			}
			set
			{
				filterMode = value;
			}
		}

		/// <summary>
		/// Begins dragging the specified control.
		/// </summary>
		/// <param name="mousePosition">Initial position of the mouse.</param>
		/// <param name="draggedInstance">Dragged control.</param>
		/// <param name="presenter">The presenter hosting the dragged control.</param>
		public virtual void BeginDrag(Point mousePosition, IDraggable draggedInstance, ILayoutPresenter presenter)
		{
			// Uses the threshold rule instead of starting the real drag at once.
			BeginDrag(mousePosition, draggedInstance, presenter, false);
		}

        /// <summary>
		/// Begins dragging the specified control.
		/// </summary>
		/// <param name="mousePosition">Initial position of the mouse.</param>
		/// <param name="draggedInstance">Dragged control.</param>
		/// <param name="presenter">The presenter hosting the dragged control.</param>
		/// <param name="immediateDrag">Should dragging for real should start immediately or after the mouse has traveled the distance defined by SystemInformation.DragSize.</param>
		public void BeginDrag(Point mousePosition, IDraggable draggedInstance, ILayoutPresenter presenter, bool immediateDrag)
		{
			// If a different instance is already being dragged, this call only cancels that drag
			// and starts nothing; calling again with the same instance restarts its state.
			if ( this.draggedInstance != null && this.draggedInstance != draggedInstance )
			{
				CancelDrag();
			}
			else
			{
				this.draggedInstance = draggedInstance;

				Control instance = null;
				if (presenter != null)
				{
					// The presenter's site control is the snapshot source and the control that
					// receives mouse capture.
					instance = presenter.LayoutPresenterSite as Control;
					
					if ( draggedInstanceImage != null )
					{
						draggedInstanceImage.Dispose();
						draggedInstanceImage = null;
					}

                    // The element tree comes either from the presenter as a RadElement or from a
                    // RadControl's RootElement.
                    RadElement presenterElement = presenter as RadElement; 
                    if (presenterElement == null && presenter is RadControl)
                    {
                        presenterElement = ((RadControl)presenter).RootElement;
                    }

					// When the host bounds extend past the instance's right or bottom edge, width
					// or height is set to that overhang. Example: host right 300 and instance
					// right 250 give a width of 50.
					Rectangle presenterRect = presenterElement.ElementTree.Control.Bounds;
					
					if ( presenterRect.Right > instance.Bounds.Right )
						presenterRect.Width = presenterRect.Right - instance.Bounds.Right;
					if ( presenterRect.Bottom > instance.Bounds.Bottom  )
						presenterRect.Height = presenterRect.Bottom - instance.Bounds.Bottom ;

					draggedInstanceImage = TelerikPaintHelper.GetControlBmp(instance, presenterRect);

					// A snapshot of the active element, skipped when its size is zero, is drawn at
					// PresenterClientRectangle so the ghost shows the current content.
					Control activeElementControl = presenter.LayoutList.ActiveElement as Control;
                    
					if (activeElementControl != null)
                    {
                        Bitmap activeElementImage = activeElementControl.Size.Width > 0 && activeElementControl.Size.Height > 0 ? TelerikPaintHelper.GetControlBmp(activeElementControl) : null;
                        
						#region Update DragGraphics
                        Graphics dragGraphics = Graphics.FromImage(draggedInstanceImage);
                        dragGraphics.DrawImageUnscaled(draggedInstanceImage, 0, 0);
                        if (activeElementImage != null)
						{
							dragGraphics.DrawImageUnscaled( activeElementImage, presenter.PresenterClientRectangle );
                            activeElementImage.Dispose();
						}
                        dragGraphics.Save();
                        dragGraphics.Dispose();
						#endregion
					}
				}
				else
				{
					// Without a presenter the dragged instance itself is snapshotted; instance is
					// null if it is not a Control.
					instance = draggedInstance as Control;
					draggedInstanceImage = TelerikPaintHelper.GetControlBmp(instance);
				}

                // Only the ghost mode prepares its window now; the other modes draw when Drag
                // first runs.
                if (dockingHintsType == DockingHintsType.TranslucentGhostRectangle && instance != null)
                    InitializeOutlineForm(draggedInstanceImage);

				isDragging = true;
				isRealDrag = immediateDrag;
				initialMousePosition = mousePosition;

                if (presenter != null)
                {
                    RadElement presenterElement = presenter as RadElement;
                    if (presenterElement == null && presenter is RadControl)
                    {
                        presenterElement = ((RadControl)presenter).RootElement;
                    }


                    // The host control's bounds are mapped to screen coordinates through the site
                    // control; without a presenter the instance's DragableFrame is used.
                    initialDragRectangle = (presenter.LayoutPresenterSite as Control).RectangleToScreen(presenterElement.ElementTree.Control.Bounds);
                }
                else
                {
                    initialDragRectangle = this.DraggedInstance.DragableFrame;
                }

                // All three rectangles start equal so the first Drag has nothing to erase.
                previousDragRectangle = initialDragRectangle;
				currentDragRectangle = initialDragRectangle;

				// Capture keeps mouse messages going to the instance even when the pointer leaves
				// it.
				DraggedInstance.OnDragBegan();
				if ( instance != null )
					instance.Capture = true;

                // From here on PreFilterMessage sees the thread's messages until ResetDragging
                // removes the filter.
                Application.AddMessageFilter(this);
			}
		}

		/// <summary>
		/// Takes no snapshot and starts with empty rectangles; on a different active instance it
		/// cancels that drag and returns. Any exception resets the state before being rethrown.
		/// </summary>
		public void BeginDrag(Point mousePosition, IDraggable draggedInstance, bool immediateDrag)
		{
			try
			{				
				if  ( this.draggedInstance != null && this.draggedInstance != draggedInstance )
				{
					CancelDrag();
					return;
				}

				this.draggedInstance = draggedInstance;

				Control instance = draggedInstance as Control;

                if (dockingHintsType == DockingHintsType.TranslucentGhostRectangle && instance != null)
                    InitializeOutlineForm(draggedInstanceImage);

				isDragging = true;
				isRealDrag = immediateDrag;
				initialMousePosition = mousePosition;
				initialDragRectangle = Rectangle.Empty;
				previousDragRectangle = initialDragRectangle;
				currentDragRectangle = initialDragRectangle;

				DraggedInstance.OnDragBegan();
				if ( instance != null )
				{
					instance.Capture = true;

					// The cursor is built from resource bytes, put on the instance and kept so it
					// can be disposed.
					Cursor cr = new Cursor(new System.IO.MemoryStream(Resource.DocumentValid));
					instance.Cursor = cr;
					dragCursor = cr;

				}

                Application.AddMessageFilter(this);
			}
			catch
			{
				ResetDragging();
				throw;
			}
		}

		/// <summary>
		/// Cancels dragging.
		/// </summary>
		public virtual void CancelDrag()
		{
			ResetDragging();
		}

		/// <summary>
		/// Dragging.
		/// </summary>
		/// <param name="mousePosition">Current position of the mouse.</param>
		public virtual void Drag(Point mousePosition)
		{
			// Before the threshold nothing is drawn. After it, each move erases the previous
			// frame, computes the new rectangle, draws it and remembers it.
			if ( !isRealDrag)
				IsRealDrag(mousePosition);
			
			if ( isRealDrag)
			{
				if ( initialDragRectangle != previousDragRectangle )
					ClearDragRectangle();
                
				CalculateDragRectangle(mousePosition);
				DisplayDragRectangle(currentDragRectangle);
				previousDragRectangle = currentDragRectangle;	
			}
		}

		/// <summary>
		/// Ending dragging.
		/// </summary>
		/// <param name="mousePosition">Final position of the mouse.</param>
		public virtual void EndDrag(Point mousePosition)
		{
			// Resets only a drag that never crossed the threshold; after a real drag this base
			// method leaves the state unchanged.
			if ( !IsRealDrag(mousePosition) )
			{
				ResetDragging();
			}
		}

		/// <summary>
		/// Gets whether a dragging process is in progress.
		/// </summary>
		public virtual bool Dragging
		{
			get
			{
				return isDragging; 
			}
		}

		/// <summary>
		/// Gets the dragged instance.
		/// </summary>
		public IDraggable DraggedInstance
		{
			get
			{
				return draggedInstance;
			}
		}

		/// <summary>
		/// Releases the bitmap and both windows without calling ResetDragging.
		/// </summary>
		public virtual void Dispose()
		{
			if ( draggedInstanceImage != null )
			{
				draggedInstanceImage.Dispose();
				draggedInstanceImage = null;
			}

			if ( outlineForm != null )
			{
                outlineForm.Dispose();
				outlineForm = null;
			}

			if ( shimForm != null )
			{
                shimForm.Dispose();
				shimForm = null;
			}
		}

		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref System.Windows.Forms.Message msg)
		{
			if ( !ShouldEnterFilterMode )
				return false;

			int message = msg.Msg;
			// For key messages, wParam is read as the key code.
			int wParam = (int)msg.WParam.ToInt64();

			Keys keyData = (Keys) wParam;

			// During a drag, key down and up messages in this range are swallowed by returning
			// true, except Escape down, which cancels the drag and is passed on; other messages in
			// the range are passed on.
			if ( message >= WindowMessages.WM_KEYFIRST && message <= WindowMessages.WM_KEYLAST && Dragging )
			{
				switch (message)
				{
					case WindowMessages.WM_KEYDOWN:
					case WindowMessages.WM_SYSKEYDOWN:
					{
						if ( keyData == Keys.ControlKey )
						{
							ProcessCmdKey(ref message, keyData);
						}
						else if ( keyData ==  Keys.Escape )
						{
							ProcessDialogKey(ref message, keyData);
							return false;
						}

						break;
					}
					case WindowMessages.WM_KEYUP:
					case WindowMessages.WM_SYSKEYUP:
					case WindowMessages.WM_KEYLAST:
					{
						if ( keyData == Keys.ControlKey )
						{
							ProcessCmdKey(ref message, keyData);
						}
						
						break;
					}
					default:
						return false;
				}

				return true;
			}

			// Mouse moves during a drag are consumed and take the position from
			// Control.MousePosition; left release ends the drag, and right or middle button
			// messages cancel it; both are passed on.
			if ( message >= WindowMessages.WM_MOUSEFIRST && message <= WindowMessages.WM_MOUSELAST )
			{
				switch (message)
				{
					case WindowMessages.WM_MOVE:
					case WindowMessages.WM_MOUSEMOVE:
					{
						if ( Dragging )
						{
							Drag(Control.MousePosition);
							return true;
						}

						break;
					}
					case WindowMessages.WM_NCLBUTTONUP:
					case WindowMessages.WM_LBUTTONUP:
					{
						if ( Dragging )
						{
							EndDrag(Control.MousePosition);
							return false;
						}
						break;
					}
					case WindowMessages.WM_NCRBUTTONDOWN:
					case WindowMessages.WM_NCRBUTTONUP:
					case WindowMessages.WM_NCMBUTTONDOWN:
					case WindowMessages.WM_NCMBUTTONUP:
					case WindowMessages.WM_RBUTTONDOWN:
					case WindowMessages.WM_RBUTTONUP:
					{
						if ( Dragging )
						{
							CancelDrag();
							return false;
						}

						break;
					}
					default:
						break;
				}
			}

			// Cancel-mode and context-menu messages cancel an active drag. For WM_NCHITTEST, a
			// wParam of 2 cancels only while dragging, and a wParam of 0 calls EndDrag even when
			// no drag is running.
			switch (message)
			{
				case WindowMessages.WM_CANCELMODE:
				case WindowMessages.WM_CONTEXTMENU:
				{
					if ( Dragging )
					{
						CancelDrag();
						return false;
					}
					break;
				}
				case WindowMessages.WM_NCHITTEST:
				{
					if ( wParam == 2 && Dragging)
					{
						CancelDrag();
						return false;
					}

					if ( wParam == 0 )
					{
						EndDrag(Control.MousePosition);
						return false;
					}

					break;
				}
				default:
					// Every other message is passed on for normal processing.
					return false;
			}

			return false;
		}

		#endregion
       
    }
}
