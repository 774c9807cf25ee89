// 附件：下载、删除(删除后刷新被删附件所在的列表，默认 id 为 _FileList)与上传(SystemManager/system/UploadFile.aspx)
var _File = (function () {
    var list = '_FileList';
    var scripts = document.getElementsByTagName('script');
    var root = scripts[scripts.length - 1].src.replace(/\/script\/File\.js.*$/, '');
    var page = root + '/SystemManager/system/';
    return {
        Download: function (id) { window.location = page + 'downLoad.aspx?ID=' + id; },
        Del: function (id) {
            if (!confirm('确定删除此附件？')) return;
            var a = document.querySelector('a[href="javascript:_File.Del(' + id + ')"]'), box = a && a.parentNode.closest('[id]');
            list = box ? box.id : '_FileList';
            var f = document.getElementById('_FileFrame');
            if (!f) { f = document.createElement('iframe'); f.id = '_FileFrame'; f.style.display = 'none'; document.body.appendChild(f); }
            f.src = page + 'downLoad.aspx?Action=del&ID=' + id;
        },
        Reload: function (html) { document.getElementById(list).innerHTML = unescape(html); },
        // 上传 input 中选的文件到附件组 fileId(0 为暂不归组)，完成后调用 done(附件组编号)
        Upload: function (input, fileId, done) {
            if (!input.files.length) { alert('请选择文件！'); return; }
            var data = new FormData(), xhr = new XMLHttpRequest();
            for (var i = 0; i < input.files.length; i++) data.append('file' + i, input.files[i]);
            xhr.open('POST', page + 'UploadFile.aspx?FileID=' + (fileId || 0));
            xhr.onload = function () { if (xhr.status == 200) { input.value = ''; done(xhr.responseText); } else alert('上传失败！'); };
            xhr.send(data);
        }
    };
})();
