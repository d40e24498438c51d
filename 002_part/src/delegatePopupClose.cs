public delegate void delegatePopupClose();
