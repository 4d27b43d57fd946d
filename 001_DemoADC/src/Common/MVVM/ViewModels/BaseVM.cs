using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Demo_ADC.Common.MVVM.ViewModels
{
    /**
     * INOTIFY - интерфейс с помощью которого, 
     * можно является как источник информации и с помощью 
     * уведомлять об изменениях в источнике информации ОКНО
     */
    public abstract class BaseVM : INotifyPropertyChanged
    {
        public Action onClose;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers that pass names explicitly must match the property name exactly. With no
        /// subscribers, nothing is raised.
        /// </summary>
        protected void notify([CallerMemberName] string propertyName = "") {
            	
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		
		}
    }
}
