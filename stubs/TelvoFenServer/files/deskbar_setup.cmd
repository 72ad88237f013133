@echo off
rem Stand-in for the deskbar setup: writes its arguments to a log beside it and exits 0.
echo %* >> "%~dp0deskbar_setup.log"
exit /b 0
