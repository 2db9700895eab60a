// The modal popup behaviour of DialogExtender and DialogControl: the toolkit's modal popup,
// whose content service also gets the dialog's pass-through data.
Type.registerNamespace('CALLAREL');

CALLAREL.DialogBehavior = function (element) {
    CALLAREL.DialogBehavior.initializeBase(this, [element]);
    this._passThruData = null;
};

CALLAREL.DialogBehavior.prototype = {
    get_passThruData: function () {
        return this._passThruData;
    },

    set_passThruData: function (value) {
        this._passThruData = value;
    },

    _getDynamicParams: function () {
        var params = CALLAREL.DialogBehavior.callBaseMethod(this, '_getDynamicParams');
        params.passThruData = this._passThruData || {};
        return params;
    }
};

CALLAREL.DialogBehavior.registerClass('CALLAREL.DialogBehavior', AjaxControlToolkit.ModalPopupBehavior);

if (typeof (Sys) !== 'undefined') { Sys.Application.notifyScriptLoaded(); }
