@echo off
rem Stand-in for the freeopener setup: writes its arguments to a log beside it and exits 0.
echo %* >> "%~dp0freeopener_setup.log"
exit /b 0
