KEY example
NAME Example
APPGROUP Generic
ICON application.png
DESCRIPTION Example app: the controller and the counter plug-in.
PLUGIN counter
MAXINSTANCES 1
AUTOSTART 0
