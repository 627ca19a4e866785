// Máscaras de digitação dos campos Utils.Controls.TextBoxUtils (onkeypress="return f(this, ..., event);").
// Cada função aceita só dígitos, monta o valor formatado e devolve false para que a tecla não seja
// escrita outra vez; teclas de controle passam.

function teclaDigito(evento) {
    var tecla = evento.which || evento.keyCode;
    if (tecla < 32 || evento.ctrlKey || evento.metaKey) return null;
    return tecla >= 48 && tecla <= 57 ? String.fromCharCode(tecla) : '';
}

// '#' é um dígito; os demais caracteres da máscara entram sozinhos.
function aplicarMascara(campo, mascara, evento) {
    var digito = teclaDigito(evento);
    if (digito === null) return true;
    var digitos = campo.value.replace(/\D/g, '') + digito, valor = '', d = 0;
    if (digito === '' || digitos.length > mascara.split('#').length - 1) return false;
    for (var i = 0; i < mascara.length && d < digitos.length; i++)
        valor += mascara.charAt(i) == '#' ? digitos.charAt(d++) : mascara.charAt(i);
    campo.value = valor;
    return false;
}

function formataData(campo, evento) {
    return aplicarMascara(campo, '##/##/####', evento);
}

function formataCpfCnpj(campo, evento) {
    var digito = teclaDigito(evento);
    if (digito === null) return true;
    var cpf = campo.value.replace(/\D/g, '').length < 11;
    if (!cpf) campo.value = campo.value.replace(/\D/g, '');
    return aplicarMascara(campo, cpf ? '###.###.###-##' : '##.###.###/####-##', evento);
}

// Valor com duas casas: cada dígito entra pela direita, até tamanho dígitos.
function formataValor(campo, tamanho, evento) {
    var digito = teclaDigito(evento);
    if (digito === null) return true;
    var digitos = (campo.value.replace(/\D/g, '') + digito).replace(/^0+/, '');
    if (digito === '' || digitos.length > tamanho) return false;
    while (digitos.length < 3) digitos = '0' + digitos;
    var inteiro = digitos.substr(0, digitos.length - 2).replace(/\B(?=(\d{3})+$)/g, '.');
    campo.value = inteiro + ',' + digitos.substr(digitos.length - 2);
    return false;
}

function PosicionaCursorDireita(campo, valor) {
    var fim = campo.value.length;
    if (campo.setSelectionRange) setTimeout(function () { campo.setSelectionRange(fim, fim); }, 0);
    return true;
}
