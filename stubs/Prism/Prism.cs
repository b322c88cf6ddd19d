// Stand-in for Prism (Prism.Core/Prism.Wpf), which no registry here serves. Written from the calls
// this program makes, with only those members.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Stores a changed value and announces it; returns whether it changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action ExecuteMethod;

        /// <summary>
        /// Handlers are dropped, so no one ever hears this event. Prism's DelegateCommand keeps
        /// them and raises the event from RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public DelegateCommand(Action executeMethod)
        {
            ExecuteMethod = executeMethod;
        }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter = null) => ExecuteMethod();
    }

    /// <summary>
    /// Runs every registered command; can execute when there are some and all of them can.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> Commands = new List<ICommand>();

        public event EventHandler? CanExecuteChanged;

        public void RegisterCommand(ICommand command)
        {
            // A command registered twice is kept twice here and runs twice. Prism's
            // CompositeCommand throws InvalidOperationException on the second registration.
            Commands.Add(command);
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UnregisterCommand(ICommand command)
        {
            Commands.Remove(command);
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object? parameter = null) => Commands.Count > 0 && Commands.All(command => command.CanExecute(parameter));

        public void Execute(object? parameter = null)
        {
            foreach (var command in Commands.ToList())
            {
                command.Execute(parameter);
            }
        }
    }
}

namespace Prism.Events
{
    public class PubSubEvent<TPayload>
    {
        private readonly List<Action<TPayload>> Subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action) => Subscribers.Add(action);

        public void Publish(TPayload payload) => Subscribers.ToList().ForEach(subscriber => subscriber(payload));
    }
}

namespace Prism.Navigation
{
    public interface IDestructible
    {
        void Destroy();
    }
}
