/*
 * Shows a message and records the user's Retry, Ignore or Cancel choice in the public result
 * field, closing the window on any button. Callers read result after the window closes.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace EvteTo.Agent.Views
{
   /// <summary>
   /// Retry window.
   /// </summary>
   public partial class RetryWindow : Window
   {
      public DialogResult result;

      public RetryWindow(string body)
      {
         InitializeComponent();
         this.DataContext = this;
         this.Body.Text = body;
         // Defaults to Cancel, so closing the window without clicking a button reads as Cancel.
         this.result = System.Windows.Forms.DialogResult.Cancel;
      }

      public RetryWindow(string body, bool collapseIgnoreButton) : this(body)
      {
         if(collapseIgnoreButton == true)
         {
            // Collapsed rather than hidden, so the button takes no layout space.
            this.btn_Ignore.Visibility = Visibility.Collapsed;
         }
      }

      private void Retry(object sender, RoutedEventArgs e)
      {
         result = System.Windows.Forms.DialogResult.Retry;
         this.Close();
      }

      private void Ignore(object sender, RoutedEventArgs e)
      {
         result = System.Windows.Forms.DialogResult.Ignore;
         this.Close();
      }

      private void Cancel(object sender, RoutedEventArgs e)
      {
         result = System.Windows.Forms.DialogResult.Cancel;
         this.Close();
      }

      private void DragRectangle_MouseDown(object sender, MouseButtonEventArgs e)
      {
         // SafeDragMove swallows any exception DragMove throws.
         ViewUtilities.SafeDragMove(this);
      }
   }
}
