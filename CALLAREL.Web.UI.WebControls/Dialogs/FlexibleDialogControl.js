// The client control of FlexibleDialog: a DialogControl as it is.
Type.registerNamespace('CALLAREL');

CALLAREL.FlexibleDialogControl = function (element) {
    CALLAREL.FlexibleDialogControl.initializeBase(this, [element]);
};

CALLAREL.FlexibleDialogControl.registerClass('CALLAREL.FlexibleDialogControl', CALLAREL.DialogControl);

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
