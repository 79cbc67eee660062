/*
 * Wraps a single Task so it can be placed on a designer surface as a component and configured
 * through properties. Every property and the Click event forward straight to that inner instance.
 * The instance is created once and never replaced, so code that reaches it through the Task
 * property sees the same state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeNo.Common.Controls {

   public class TaskComponent : System.ComponentModel.Component {
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Handlers are stored on the inner Task, not here. Adding through this event or through
      /// Task.Click registers on the same event.
      /// </summary>
      public event EventHandler Click {
         add {            
            task.Click += value;
         }
         remove {
            task.Click -= value;
         }
      }

      private readonly Task task = new Task();

      /// <summary>
      /// Adding to the container means that disposing the container also disposes this component.
      /// </summary>
      public TaskComponent(System.ComponentModel.IContainer container) {
         //
         // Required for Windows.Forms Class Composition Designer support
         //
         container.Add(this);
         InitializeComponent();		
      }

      public TaskComponent() {
         InitializeComponent();		
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         if( disposing ) {
            if(components != null) {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         components = new System.ComponentModel.Container();
      }
      #endregion

      /// <summary>
      /// Read-only; exposes the wrapped instance itself. Changes made through it show up in the
      /// forwarding properties below.
      /// </summary>
      public Task Task {
         get {
            return task;
         }
      }

      public string Text {
         get {
            return task.Text;
         }
         set {
            task.Text = value;
         }
      }
      
      public string Tooltip {
         get {
            return task.Tooltip;
         }
         set {
            task.Tooltip = value;
         }
      }
      
      public Image Image {
         get {
            return task.Image;
         }
         set {
            task.Image = value;
         }
      }
      
      public bool Selected {
         get {
            return task.Selected;
         }
         set {
            task.Selected = value;
         }
      }
      
      public bool Visible {
         get {
            return task.Visible;
         }
         set {
            task.Visible = value;
         }
      }
      
      public bool Enabled {
         get {
            return task.Enabled;
         }      
         set {
            task.Enabled = value;
         }
      }

      public Shortcut Shortcut {
         get {
            return task.Shortcut;
         }
         set {
            task.Shortcut = value;
         }
      }
   }
}
