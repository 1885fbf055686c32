/*
 * Implements ICommand by delegating to whatever command is held in its bindable Command dependency
 * property. When Command changes, OnCommandChanged moves the CanExecuteChanged subscription from
 * the old command to the new one. OnInnerCommandCanExecuteChanged then re-raises the event with
 * this wrapper as the sender, so controls bound to the wrapper re-query CanExecute.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Intel.SCS.WizardUX.View.Infrastructure
{
    public class CommandReference : Freezable, ICommand
    {
        #region ICommand Members

        public static readonly DependencyProperty CommandProperty = 
           DependencyProperty.Register( "Command", typeof( ICommand ), typeof(CommandReference ), 
              new PropertyMetadata( new PropertyChangedCallback(OnCommandChanged ) ) );


        public ICommand Command 
        {
           get{ return ( ICommand )GetValue( CommandProperty ); }
           set{ SetValue( CommandProperty, value ); }
        }


        /// <summary>
        /// Unsubscribing from the old command first stops a replaced command from still notifying
        /// this wrapper, and from keeping it referenced through its event.
        /// </summary>
        private static void OnCommandChanged( DependencyObject d,DependencyPropertyChangedEventArgs e )
        {
           CommandReference commandReference = d as CommandReference;
           ICommand oldCommand = e.OldValue as ICommand;
           ICommand newCommand= e.NewValue as ICommand;
           if (commandReference == null) return;
           if( oldCommand != null )
           {
              oldCommand.CanExecuteChanged -= commandReference.OnInnerCommandCanExecuteChanged;
           }
           if( newCommand != null )
           {
              newCommand.CanExecuteChanged += commandReference.OnInnerCommandCanExecuteChanged;
           }
        }

        private void OnInnerCommandCanExecuteChanged( object sender, EventArgs e )
        {
           // Copied to a local so that a handler removed between the check and the call cannot
           // cause a null invocation.
           EventHandler handler = CanExecuteChanged;
           if( handler != null )
           {
              handler( this, e );
           }
        }
        public bool CanExecute( object parameter )
        {
            // With no command set this reports false, so controls bound to the wrapper stay
            // disabled.
            return Command != null && Command.CanExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute( object parameter )
        {
           Command.Execute( parameter );
        }

        #endregion ICommand Members
        
        #region Freezable Overriden Functions

        protected override Freezable CreateInstanceCore()
        {
           throw new NotImplementedException();
        }

        #endregion Freezable Overriden Functions
    }
}
