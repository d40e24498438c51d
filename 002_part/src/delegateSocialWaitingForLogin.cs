public delegate void delegateSocialWaitingForLogin();
